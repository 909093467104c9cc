using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

using Utils;

namespace Pdf
{
    /// <summary>
    /// Holds one document read from or written to a "pdf" element, with a "views" attribute and one
    /// "tag" child per tag.
    /// </summary>
    public class PdfInfo
    {
        #region FIELDS

        private string title;
        private string url;
        private int ibmViews = 0;
        private List<string> tags = new List<string>();

        #endregion

        #region PROPERTIES

        public string Title
        {
            get { return title; }
        }
        public string Url
        {
            get { return url; }
        }
        public int IbmViews
        {
            get { return ibmViews; }
        }
        /// <summary>
        /// Read-only view over the live list, so callers see later additions but cannot change it.
        /// </summary>
        public ReadOnlyCollection<string> Tags
        {
            get { return tags.AsReadOnly(); }
        }

        #endregion

        #region METHODS

        public bool HasTag(string tag)
        {
            // Default string equality, so matching is exact and case-sensitive.
            return tags.Contains(tag);
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Reads from the XML file to fill itself in.
        /// </summary>
        /// <param name="root">Root is the pdf.</param>
        public PdfInfo(XmlElement root)
        {
            // Only title, url and views are kept; any other attribute is ignored. A missing title
            // or url stays null.
            foreach (XmlAttribute a in root.Attributes)
			{
			    switch (a.Name)
				{
				    case "title":
				        title = a.Value;
				        break;
				    case "url":
				        url = a.Value;
				        break;
				    case "views":
				        ibmViews = CONVERT.ParseIntSafe(a.Value, 0);
				        break;
				    default:
				        break;
				}
			}

            // The foreach casts every child node to XmlElement, so a text, whitespace or comment
            // node among the children throws InvalidCastException. Each child is taken as a tag
            // whatever its element name.
            foreach (XmlElement e in root.ChildNodes)
            {
                tags.Add(Xml.GetAttribute(e, "id"));                  
            }
        }

        /// <summary>
        /// Other way for creating a PdfInfo object without XML.
        /// </summary>
        /// <param name="title">The Pdf's title.</param>
        /// <param name="url">The Pdf's url.</param>
        /// <param name="views">For IBM's pdfs viewings.</param>
        /// <param name="tags">Appends tags in specified words.</param>
        public PdfInfo(string title, string url, int views, params string[] tags)
        {
            this.title = title;
            this.url = url;
            this.ibmViews = views;
            // Duplicate tags are kept, so one tag may appear twice on a document.
            this.tags.AddRange(tags);        
        }

        #endregion

        #region INSERT_AS_XML

        /// <summary>
        /// Used to write a Pdf in XML and insert it as a child of root.
        /// </summary>
        /// <param name="root">Root is the pdf group.</param>
        /// <returns>Returns the element, which will be accesible here.</returns>
        public XmlElement InsertAsXml(XmlElement root)
        {
            // Writes the same names the XML constructor reads, so a written element can be read
            // back into an equal document.
            XmlElement element = Xml.CreateElement(root, "pdf");
            
            Xml.AddAttribute(element, "title", title);
            Xml.AddAttribute(element, "url", url);
            Xml.AddAttribute(element, "views", IbmViews);

            foreach (string tag in tags)
            {
                XmlElement ptag = Xml.CreateElement(element, "tag");
                Xml.AddAttribute(ptag, "id", tag);
            }
            
            return element;
        }
        #endregion
    }
}
