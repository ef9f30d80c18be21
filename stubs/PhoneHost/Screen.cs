// Part of the stand-in phone: the text screen. It prints the page on top as text: what is visible
// of it, list rows with the texts bound in their cells, a WebView as the text of its HTML table or
// its URL, a map's pins, and the question waiting on the person.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PhoneHost
{
    public static class Screen
    {
        /// <summary>The element and its descendants, leaving out what is hidden (itself or a parent).</summary>
        public static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement v && !v.IsVisible)
                yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                foreach (var e in Visible(child))
                    yield return e;
        }

        /// <summary>What a person reads on the view: its text, else its placeholder or title.</summary>
        public static string Label(Element view)
        {
            switch (view)
            {
                case Button b: return b.Text ?? "";
                case SearchBar s: return s.Placeholder ?? "";
                case Entry e: return e.Placeholder ?? "";
                case Editor e: return e.Placeholder ?? "";
                case Picker p: return p.Title ?? "";
                case CheckBox _: return "";
                case Label l: return l.Text ?? "";
                default: return "";
            }
        }

        public static List<Cell> Cells(ListView list)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            return Enumerable.Range(0, items.Count).Select(i => items[i]).ToList();
        }

        public static string CellText(Cell cell)
        {
            if (cell is TextCell t)
                return string.Join(" | ", new[] { t.Text, t.Detail }.Where(s => !string.IsNullOrEmpty(s)));
            if (cell is ViewCell v)
                return string.Join(" | ", Visible(v.View).OfType<Label>().Select(l => l.Text).Where(s => !string.IsNullOrEmpty(s)));
            return cell.ToString();
        }

        static string NameOf(Page page, Element view)
        {
            var field = page.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .FirstOrDefault(f => ReferenceEquals(f.GetValue(page), view));
            return field == null ? "" : " " + field.Name;
        }

        /// <summary>The rows of an HTML table, a row a line, cells joined by ' | '.</summary>
        public static string TableText(string html)
        {
            var rows = Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline | RegexOptions.IgnoreCase)
                .Select(r => string.Join(" | ", Regex.Matches(r.Value, "<t[dh][^>]*>(.*?)</t[dh]>", RegexOptions.Singleline | RegexOptions.IgnoreCase)
                    .Select(c => WebUtility.HtmlDecode(c.Groups[1].Value).Trim())));
            return string.Join("\n", rows);
        }

        public static string Render(Phone phone)
        {
            var page = phone.Top;
            var text = new StringBuilder("=== " + page.Title + " ===\n");
            foreach (var view in Visible(page))
            {
                var name = NameOf(page, view);
                switch (view)
                {
                    case Label l when !string.IsNullOrEmpty(l.Text): text.AppendLine(l.Text); break;
                    case Entry e: text.AppendLine("[entry" + name + "] " + (string.IsNullOrEmpty(e.Text) ? "(" + e.Placeholder + ")" : e.Text)); break;
                    case Editor e: text.AppendLine("[editor" + name + "] " + (string.IsNullOrEmpty(e.Text) ? "(" + e.Placeholder + ")" : e.Text)); break;
                    case SearchBar s: text.AppendLine("[search] " + (string.IsNullOrEmpty(s.Text) ? "(" + s.Placeholder + ")" : s.Text)); break;
                    case Button b: text.AppendLine("[button" + name + "] " + b.Text); break;
                    case Picker p: text.AppendLine("[picker" + name + "] " + p.Title + ": " + (p.SelectedIndex >= 0 ? p.Items[p.SelectedIndex] : "-") + " of " + string.Join(", ", p.Items)); break;
                    case CheckBox c: text.AppendLine("[check" + name + "] " + (c.IsChecked ? "on" : "off")); break;
                    case DatePicker d: text.AppendLine("[date" + name + "] " + d.Date.ToString("dd-MM-yyyy")); break;
                    case TimePicker t: text.AppendLine("[time" + name + "] " + t.Time); break;
                    case WebView w when w.Source is HtmlWebViewSource h: text.AppendLine("[web]\n" + TableText(h.Html)); break;
                    case WebView w when w.Source is UrlWebViewSource u: text.AppendLine("[web] " + u.Url); break;
                    case ListView list:
                        var cells = Cells(list);
                        for (int i = 0; i < cells.Count; i++)
                        {
                            var buttons = cells[i] is ViewCell v ? Visible(v.View).OfType<Button>().Select(b => "[" + b.Text + "]") : new string[0];
                            var actions = cells[i].ContextActions.Select(a => "<" + a.Text + ">");
                            text.AppendLine("  row " + i + ": " + string.Join(" ", new[] { CellText(cells[i]) }.Concat(buttons).Concat(actions)));
                        }
                        break;
                    case Xamarin.Forms.Maps.Map map:
                        for (int i = 0; i < map.Pins.Count; i++)
                            text.AppendLine("  pin " + i + ": " + map.Pins[i].Label + " at " + map.Pins[i].Position.Latitude + ", " + map.Pins[i].Position.Longitude);
                        break;
                }
            }
            var question = phone.Question;
            if (question != null)
                text.AppendLine("? " + question.Text);
            return text.ToString();
        }
    }
}
