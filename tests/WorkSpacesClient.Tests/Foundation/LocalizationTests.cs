/*
 * Tests that switching the process-wide language through LocalizedStrings.LocalizationManager
 * changes the strings, whether read as static properties or through a ResourceManager indexer, and
 * notifies each listener. They also check that an unknown locale falls back to English and an
 * unknown key comes back as itself.
 */
using System.Collections.Generic;
using System.Linq;
using WorkSpacesClient.Common;
using WorkSpacesClient.Common.Services.Localization;
using Xunit;

namespace WorkSpacesClient.Tests.Foundation
{
    public class LocalizationTests
    {
        [Fact]
        public void ChangingTheLanguageChangesTheStringsAndTellsListeners()
        {
            var manager = LocalizedStrings.LocalizationManager;
            var resources = new ResourceManager();
            var changed = new List<string>();
            manager.PropertyChanged += (s, e) => changed.Add("manager");
            resources.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            try
            {
                Assert.Equal("Cancel", LocalizedStrings.CANCEL_BUTTON);

                // The two listeners were attached before this call, so each event they record
                // comes from this one locale change.
                manager.SetLocale("fr-FR");

                Assert.Equal("Annuler", LocalizedStrings.CANCEL_BUTTON);
                Assert.Equal("Annuler", resources["CANCEL_BUTTON"]);
                // The ResourceManager signals "Item[]", the name used for a change to an indexer,
                // so anything bound to resources[...] re-reads. The list is sorted because the
                // test does not fix which listener hears first.
                Assert.Equal(new[] { "Item[]", "manager" }, changed.OrderBy(c => c));
            }
            finally
            {
                // Restores the default locale even if an assertion fails, so the tests that follow
                // start in English.
                manager.SetLocale(Language.DefaultLocale);
            }
        }

        [Fact]
        public void AnUnknownLocaleFallsBackToEnglishAndAnUnknownKeyToItself()
        {
            LocalizedStrings.LocalizationManager.SetLocale("xx-XX");

            Assert.Equal("Cancel", LocalizedStrings.CANCEL_BUTTON);
            Assert.Equal("NO_SUCH_KEY", LocalizedStrings.Get("NO_SUCH_KEY"));
        }
    }
}
