/*
 * Builds WPF menus from a menu description and keeps them in every registered window. Windows are
 * added and removed under a lock. RenderMenu then runs on the UI dispatcher, copies the window
 * list, finds each window's top-level Menu controls, clears them and refills them from the
 * description. Top-level entries are sorted by Order, children are added recursively, and hidden
 * entries are left out. A click on an item that has a handler builds an action context and hands
 * it back to the presenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using System.Windows.Threading;

namespace WorkSpacesClient.Windows.UseCases.MenuUseCase
{
	/// <summary>
	/// Menu Coordinator
	/// 
	/// This class will create the Menu Objects for the various windows and Menu items used
	/// during the application.
	/// 
	/// This uses the Adapter Pattern
	/// Adaptee --> SessionMenuPanel
	/// Adaptor --> Windows Menu Items structure
	/// Client --> Listener for the menu items
	/// 
	/// </summary>
	public class MenuCoordinator : IMenuPresenterOutput
    {
        private IMenuPresenterInput _menuPresenterInput;
        /// <summary>
        /// Guards every read and write of _windows in this class.
        /// </summary>
        private object syncObject = new object();

        private List<Window> _windows;

        public MenuCoordinator(IMenuPresenterInput menuPresenterInput)
        {
            _windows = new List<Window>();
            _menuPresenterInput = menuPresenterInput;
        }

        /// <summary>
        /// Only the list change is locked; InitMenuRendering is called after the lock is released.
        /// A window registered twice is listed twice, but each render clears its menus before
        /// refilling them, so its items are not doubled.
        /// </summary>
        public void RegisterWindow(Window window, bool initMenuRendering)
        {
            lock (syncObject)
            {
                _windows.Add(window);
            }
            if (initMenuRendering)
                _menuPresenterInput.InitMenuRendering();
        }

        /// <summary>
        /// Removes one entry per call; a window that is not registered is ignored.
        /// </summary>
        public void UnregisterWindow(Window window)
        {
            lock (syncObject)
            {
                if (_windows.Contains(window))
                {
                    _windows.Remove(window);
                }
            }
        }

        /// <summary>
        /// WPF controls may only be changed on their dispatcher thread, so the rebuild is
        /// marshalled there with a blocking Invoke. With no current application or dispatcher,
        /// nothing is rendered.
        /// </summary>
        public void RenderMenu(MenusDto menus)
        {
            try
            {
                Application.Current?.Dispatcher?.Invoke(() => SetWindowsMenusDto(menus));
            }
            catch (TaskCanceledException)
            {
                Common.Infrastructure.Diagnostics.Log.Debug("RenderMenu Task Cancelled (shutdown)");
            }
        }

        private void SetWindowsMenusDto(MenusDto menus)
        {
            try
            {
                // Iterates over a snapshot so the loop can tolerate registrations during
                // rendering. The copy is taken under the lock.
                List<Window> windows;
                lock (syncObject)
                {
                    windows = _windows.ToList();
                }
                foreach (var window in windows)
                {
                    foreach (var topMenu in GetTopMenus(window))
                    {
                        SetMenusDto(menus, topMenu, true);
                    }
                }
            }
            catch (TaskCanceledException)
            {
                Common.Infrastructure.Diagnostics.Log.Debug("SetWindowsMenusDto Task Cancelled (shutdown)");
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace, then rethrows. Invoke passes the exception on
                // to RenderMenu's caller, since RenderMenu catches only cancellation.
                Common.Infrastructure.Diagnostics.Log.Warning("SetWindowsMenusDto Failed due to exception: " + ex.Message + ", " + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// A session window gives its menu panel, plus the full-screen overlay menu when an overlay
        /// exists. A main window gives its menu panel. Any other window gives an empty list, so it
        /// stays registered but never shows menus.
        /// </summary>
        private List<Menu> GetTopMenus(Window window)
        {
            var tops = new List<Menu>();
            if (window is InSession.SessionWindow sessionWindow)
            {
                tops.Add(sessionWindow.SessionMenuPanel);

                if (sessionWindow.overlayWindow != null)
                {
                    tops.Add(sessionWindow.overlayWindow.FullScreenMenu);
                }
            }
            else if (window is MainWindow mainWindow)
            {
                tops.Add(mainWindow.MainMenuPanel);
            }

            return tops;
        }

        private void SetMenusDto(MenusDto menus, Menu topMenu, bool clearExistingMenu)
        {
            // Without the clear, each render would append a second copy of every item; the only
            // caller always passes true.
            if (clearExistingMenu)
            {
                topMenu.Items.Clear();
            }

            var parentMenus = menus.Menu;

            CreateParentMenus(parentMenus, topMenu);
        }

        private void CreateParentMenus(List<MenuDto> parentMenus, Menu topMenu)
        {
            // Sorts the DTO's own list in place, so the same list is re-sorted once per top menu.
            // List.Sort is not stable, so entries with equal Order may swap places. Only this top
            // level is sorted; children keep their given order.
            parentMenus.Sort((x, y) => x.Order.CompareTo(y.Order));
            foreach (var parent in parentMenus)
            {
                var parentMenu = CreateMenuItem(parent);

                // Called before the null check because CreateMenuChildren returns at once for a
                // hidden (null) parent, so that parent's whole subtree is skipped.
                CreateMenuChildren(parent, parentMenu);

                if (parentMenu != null)
                {
                    topMenu.Items.Add(parentMenu);
                }
            }

        }

        /// <summary>
        /// Adds each child under menuItem and recurses into it. The return value, the item or null,
        /// is not used by callers.
        /// </summary>
        private MenuItem CreateMenuChildren(MenuDto menuDto, MenuItem menuItem)
        {
            if (menuItem == null || menuDto.MenuItems.Count == 0)
                return null;

            foreach (var menuItemObj in menuDto.MenuItems)
            {
                // A hidden separator falls to the else branch, where CreateMenuItem returns null
                // for it, so nothing is added.
                if (menuItemObj.IsSeparator && menuItemObj.Visible == EnhancedBool.True)
                {
                    menuItem.Items.Add(new Separator());
                }
                else
                {
                    var child = CreateMenuItem(menuItemObj);

                    if (child != null)
                    {
                        menuItem.Items.Add(child);
                        // Recursion depth follows the DTO nesting; a hidden child's subtree is
                        // never built.
                        CreateMenuChildren(menuItemObj, child);
                    }
                }
            }
            return menuItem;
        }

        /// <summary>
        /// Returns null unless Visible is exactly True, so any other EnhancedBool value hides the
        /// entry.
        /// </summary>
        private MenuItem CreateMenuItem(MenuDto menuItemObj)
        {
            MenuItem menuItem = null;

            if (menuItemObj.Visible == EnhancedBool.True)
            {
                menuItem = new MenuItem
                {
                    Header = menuItemObj.Text ?? menuItemObj.TextId,
                };

                // Exposes the menu id as the UI Automation id so automation clients can find the
                // item.
                menuItem.SetValue(AutomationProperties.AutomationIdProperty, menuItemObj.MenuId.ToString());

                if (menuItemObj.IsRightAligned)
                {
                    // This attached property only takes effect when the Menu lays out its items in
                    // a DockPanel.
                    DockPanel.SetDock(menuItem, Dock.Right);
                }

                if (!string.IsNullOrEmpty(menuItemObj.Icon))
                {
                    var iconUri = new Uri(menuItemObj.Icon, UriKind.RelativeOrAbsolute);

                    var iconImageSource = new BitmapImage();
                    iconImageSource.BeginInit();
                    iconImageSource.UriSource = iconUri;
                    // Decodes the bitmap at 18 pixels high; with only the height set, the width is
                    // scaled to keep the aspect ratio.
                    iconImageSource.DecodePixelHeight = 18;
                    iconImageSource.EndInit();

                    Image iconImage = new Image
                    {
                        Source = iconImageSource
                    };

                    // Icon items show only the image: the text moves to the tooltip and the header
                    // is cleared.
                    menuItem.Icon = iconImage;
                    menuItem.ToolTip = menuItem.Header;
                    menuItem.Header = null;
                }

                if (menuItemObj.ActionHandler != null)
                {
                    // The handler captures menuItemObj, so each click reads its ActionName and
                    // ActionHandler at click time.
                    menuItem.Click += (sender, e) =>
                    {
                        var contextObj = new ActionContext
                        {
                            ActionName = menuItemObj.ActionName,
                            ActionHandler = menuItemObj.ActionHandler
                        };
                        _menuPresenterInput.OnMenuItemClick(contextObj);
                    };
                }
                // Any value other than True disables the item while still showing it.
                menuItem.IsEnabled = menuItemObj.Enabled == EnhancedBool.True;
            }
            return menuItem;
        }

    }

}
