// Stand-in for Supremes (jsoup for .NET, not served here): Dcsoup.Parse and the element selections
// clsApi.GetAndroidStoreAppVersion makes, done over AngleSharp. Selectors are CSS, plus jsoup's
// ":containsOwn(text)" on the last step (elements whose own text holds that text).
using System.Collections.Generic;
using System.Linq;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;
using Supremes.Nodes;

namespace Supremes
{
    public static class Dcsoup
    {
        public static Nodes.Document Parse(string html) => new Nodes.Document(new HtmlParser().ParseDocument(html ?? "").DocumentElement);
    }
}

namespace Supremes.Nodes
{
    public class Element
    {
        internal readonly IElement Node;

        internal Element(IElement node) => Node = node;

        /// <summary>
        /// Only trims the ends. jsoup's text also collapses runs of inner whitespace into single
        /// spaces.
        /// </summary>
        public string Text => Node.TextContent.Trim();

        public Elements Children => new Elements(Node.Children.Select(c => new Element(c)));

        public Elements SiblingElements => new Elements(Node.ParentElement == null ? Enumerable.Empty<Element>()
            : Node.ParentElement.Children.Where(c => c != Node).Select(c => new Element(c)));

        public Elements Select(string cssQuery)
        {
            const string own = ":containsOwn(";
            int at = cssQuery.IndexOf(own);
            if (at < 0)
                return new Elements(Node.QuerySelectorAll(cssQuery).Select(e => new Element(e)));
            string css = cssQuery.Substring(0, at);
            string text = cssQuery.Substring(at + own.Length).TrimEnd(')');
            // Case-sensitive here, whereas jsoup's :containsOwn ignores case.
            var found = Node.QuerySelectorAll(css.Length == 0 ? "*" : css)
                .Where(e => string.Concat(e.ChildNodes.OfType<IText>().Select(t => t.Data)).Contains(text));
            return new Elements(found.Select(e => new Element(e)));
        }
    }

    public class Document : Element
    {
        internal Document(IElement root) : base(root) { }
    }

    public class Elements : List<Element>
    {
        public Elements(IEnumerable<Element> items) : base(items) { }

        public Element First => Count == 0 ? null : this[0];

        public string Text => string.Join(" ", this.Select(e => e.Text));
    }
}
