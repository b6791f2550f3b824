/*
 * Builds a read-only WPF FlowDocument from the release-notes resource text for the current
 * language. Each line starting with "Version" opens a bordered section with a large bold heading.
 * Each "=" line marks a caption whose text is the line above it, and the lines after it become a
 * bulleted list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Properties;
using OBMENO_LanguageManager;

namespace MeldaVik.ViewModel
{
  /// <summary>
  /// Class ReleaseNotesVM.
  /// Implements the <see cref="ObservableObject" />
  /// </summary>
  /// <seealso cref="ObservableObject" />
  public class ReleaseNotesVM : ObservableObject
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReleaseNotesVM"/> class.
    /// </summary>
    public ReleaseNotesVM()
    {
      // German settings pick the German notes; any other language gets the English ones.
      var textLines = App.Current.Settings.Language == Language.German
        ? Resources.ReleaseNotesDE.Split(Environment.NewLine).ToList()
        : Resources.ReleaseNotesEN.Split(Environment.NewLine).ToList();

      var doc = new FlowDocument();
      // IndexOf returns the first matching position, so two identical version lines would both
      // point at the first one.
      var version = textLines.FindAll(x => x.StartsWith("Version")).Select(x => textLines.IndexOf(x)).ToList();
      List<int> captions = new();
      var index = 0;
      foreach (string line in textLines)
      {
        // Only the underline row is stored; its caption text is read later from index - 1.
        if (line.StartsWith("="))
        {
          captions.Add(index);
        }

        index += 1;
      }

      foreach (int i in version)
      {
        var vText = new Paragraph(new Run(textLines[i]))
        {
          Margin = new Thickness(0, 0, 0, 5),
          FontFamily = new FontFamily("Segoe UI"),
          FontSize = 20,
          FontWeight = FontWeights.Bold,
        };
        var section = new Section()
        {
          Margin = new Thickness(10, 10, 10, 10),
        };
        section.Blocks.Add(vText);
        // A version section runs up to the next version line, or to the end of the text for the
        // last version.
        var endText = i == version.Last() ? textLines.Count : version[version.IndexOf(i) + 1];
        // Captions are kept only if their "=" line lies strictly inside this version's range.
        var caption = captions.Where(x => x > i && x < endText).ToList();
        foreach (int j in caption)
        {
          var text = new Paragraph(new Run(textLines[j - 1]))
          {
            Margin = new Thickness(0, 5, 0, 0),
            FontFamily = new FontFamily("Segoe UI"),
            FontWeight = FontWeights.Bold,
          };
          section.Blocks.Add(text);
          var list = new List()
          {
            Margin = new Thickness(0, 0, 0, 0),
            MarkerStyle = TextMarkerStyle.Disc,
          };
          var textEnd = j == caption.Last() ? endText : caption[caption.IndexOf(j) + 1];
          for (int l = j + 1; l < textEnd - 2; l++)
          {
            if (!string.IsNullOrEmpty(textLines[l]))
            {
              // The first two characters of each item line are dropped as its bullet prefix.
              var t = new Paragraph(new Run(textLines[l].Substring(2)))
              {
                Margin = new Thickness(0, 0, 0, 0),
                FontFamily = new FontFamily("Segoe UI"),
              };
              var listItem = new ListItem();
              listItem.Blocks.Add(t);
              list.ListItems.Add(listItem);
            }
          }

          section.Blocks.Add(list);
        }

        doc.Blocks.Add(section);
      }

      Document = doc;
    }

    /// <summary>
    /// Gets the document.
    /// </summary>
    /// <value>The document.</value>
    public FlowDocument Document { get; }
  }
}
