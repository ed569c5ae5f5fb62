/*
 * Turns banner text containing anchor tags into WPF inline content inside a TextBlock. Text
 * between anchors is added as plain runs. Each anchor becomes a clickable Hyperlink that opens its
 * target through the device, or plain text when its address cannot form a URI.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Windows;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Windows.Infrastructure;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.WarpDriveAuthentication
{
  public class LegalBannerParser
  {
    private const string Hrefpattern = "href=\\\"(.*?)\\\"";
    private const string LinkItemPattern = "\\s*<.*?>\\s*";
    private const string matchPattern = @"(<a.*?>.*?</a>)";
     
    /// <summary>
    /// Walks the anchor matches left to right, keeping track of where the last match ended so no
    /// text is lost or repeated. The same TextBlock is returned, with inlines appended after any it
    /// already held.
    /// </summary>
    public TextBlock ParseAndReplace(string text, TextBlock tb)
    {
      int iCurrentPosition = 0;

      var r = new Regex(matchPattern, RegexOptions.IgnoreCase);
      var m = r.Match(text);
      var link = string.Empty;
      while (m.Success)
      {
        tb.Inlines.Add(text.Substring(iCurrentPosition, m.Index - iCurrentPosition));
        link = m.Groups[1].Value;
        var href = GetHref(link);
        var linkItem = GetLinkItem(link);

        try
        {
          if (href != null && !href.Trim().ToLowerInvariant().StartsWith("http"))
          {
            href = "http://" + href;
          }

          Hyperlink h = new Hyperlink()
            { NavigateUri = new Uri(href) };
          h.Inlines.Add(linkItem);
          h.RequestNavigate += Hyperlink_RequestNavigate;

          tb.Inlines.Add(h);
        }
        catch (UriFormatException)
        {
          // A badly formed address still shows the link's text, just without navigation.
          tb.Inlines.Add(linkItem);
        }
        iCurrentPosition = m.Index + link.Length;
        m = m.NextMatch();
      }
      // Adds the text after the last anchor, or the whole string when there were no anchors.
      tb.Inlines.Add(text.Substring(iCurrentPosition));
      return tb;
    }

    private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
    {
      WindowsDevice.ExecuteUrl(e.Uri.ToString());
    }

    private string GetLinkItem(string linkText)
    {
      // Strips every tag together with its surrounding whitespace, so "<a href=\"x\"> Terms </a>"
      // becomes "Terms".
      return Regex.Replace(linkText, LinkItemPattern, "", RegexOptions.Singleline);
    }

    public string GetHref(string linkText)
    {
      string href = string.Empty;

      var m = Regex.Match(linkText, Hrefpattern, RegexOptions.Singleline);

      if (m.Success)
      {
        href = m.Groups[1].Value;
      }
      return href;
    }
  }
}
