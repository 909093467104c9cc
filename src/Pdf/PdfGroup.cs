/*
 * Holds a named list of PdfInfo documents that is read from an XML element and can be written back
 * to one. Tag queries count how often each tag occurs across the documents and then rank tags by
 * that count. View queries group documents by their view count and walk the distinct counts from
 * highest to lowest, optionally over a caller-supplied array instead of the group. Every query
 * reads the current list when it is called.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Utils;

namespace Pdf
{
    public class PdfGroup
    {
        #region FIELDS
        private string id;
        /// <summary>
        /// Initialized here so that both constructors can append to it straight away.
        /// </summary>
        private List<PdfInfo> pdfs = new List<PdfInfo>();
        #endregion

        #region PROPERTIES
        public string Id
        {
            get { return id; }
        }
        public List<PdfInfo> Pdfs
        {
            // Returns the live list rather than a copy, so callers who add or remove items change
            // what every later query sees.
            get { return pdfs; }
        }
        public List<string> Titles
        {
            get
            {
                List<string> titles = new List<string>();
                foreach (PdfInfo p in pdfs)
                    titles.Add(p.Title);

                // Uses the default string ordering, so a document built without a title
                // contributes a null that sorts first.
                titles.Sort();
                return titles;
            }
        }
        #endregion

        #region METHODS
        public List<PdfInfo> FindWithTag(string tag)
        {
            List<PdfInfo> found = new List<PdfInfo>();
            foreach (PdfInfo p in pdfs)
            {
                // HasTag uses List.Contains, so matching is exact and case-sensitive.
                if (p.HasTag(tag))
                    found.Add(p);
            }
            return found;
        }

        /// <summary>
        /// "Tag":"appeared * number"
        /// </summary>
        /// <returns>A dictionary with the number of tags.</returns>
        public Dictionary<string, int> TagsNumbers()
        {
            Dictionary<string, int> tags = new Dictionary<string, int>();
            foreach (PdfInfo p in pdfs)
            {
                foreach (string t in p.Tags)
                {
                    if (!tags.ContainsKey(t))
                        tags.Add(t, 0);

                    // A tag that is listed twice on one document is counted twice, so tags {a, a,
                    // b} give a=2 and b=1.
                    tags[t]++;
                }
            }

            return tags;
        }

        /// <summary>
        /// X most popular tags, according to TagsNumbers().
        /// </summary>
        /// <param name="number">Number of sorted tags.</param>
        public List<string> TopXTags(int number)
        {
            // Inverts the counts into a map from a count to every tag with that count.
            Dictionary<int, List<string>> tags = new Dictionary<int, List<string>>();
            Dictionary<string, int> tagCounts = TagsNumbers();
            foreach (string t in tagCounts.Keys)
            {
                if (!tags.ContainsKey(tagCounts[t]))
                {
                    tags.Add(tagCounts[t], new List<string>());
                }

                tags[tagCounts[t]].Add(t);
            }

            // The keys are copied out so they can be sorted and reversed into descending order.
            // For example, a=3, b=1, c=3 gives the buckets 3:[a, c] and 1:[b], so the order is 3,
            // 1 and the result is a, c, b. Tags that share a count follow the dictionary's
            // enumeration order.
            int[] arr = new int[tags.Keys.Count];
            tags.Keys.CopyTo(arr, 0);
            List<int> counts = new List<int>(arr);
            counts.Sort();
            counts.Reverse();

            List<string> sortedTags = new List<string>();
            foreach (int a in counts)
            {
                foreach (string s in tags[a])
                {
                    sortedTags.Add(s);
                }
            }
            // When fewer tags exist than requested, all of them are returned. A negative number
            // makes GetRange throw.
            if (sortedTags.Count < number)
            {
                return sortedTags;
            }
            return sortedTags.GetRange(0, number);
        }

        /// <summary>
        /// Distinct view numbers of all the pdfs, highest first.
        /// </summary>
        private List<int> ViewNumbers()
        {
            // The dictionary serves only as a set of distinct view counts; its values are never
            // read.
            Dictionary<int, int> all = new Dictionary<int, int>();
            foreach (PdfInfo p in pdfs)
            {
                if (!all.ContainsKey(p.IbmViews))
                    all.Add(p.IbmViews, 0);
            }
            
            List<int> views = new List<int>();
            foreach (int d in all.Keys)
                views.Add(d);
            
            views.Sort();
            views.Reverse();
            return views;
        }

        /// <summary>
        /// Second signature for method ViewNumbers.
        /// Takes in consideration only the pdfList.
        /// </summary>
        /// <param name="pdfList">Pass as many pdfs as u want to.</param>
        private List<int> ViewNumbers(params PdfInfo[] pdfList)
        {
            Dictionary<int, int> all = new Dictionary<int, int>();
            foreach (PdfInfo p in pdfList)
            {
                if (!all.ContainsKey(p.IbmViews))
                    all.Add(p.IbmViews, 0);
            }

            List<int> views = new List<int>();
            foreach (int d in all.Keys)
                views.Add(d);

            views.Sort();
            views.Reverse();
            return views;
        }

        /// <summary>
        /// Method TopXViewed takes in consideration all
        /// the pdfs and a given number.
        /// </summary>
        public List<PdfInfo> TopXViewed(int number)
        {
            Dictionary<int, List<PdfInfo>> byViews = new Dictionary<int, List<PdfInfo>>();

            // Each distinct count rescans the whole list. The Contains check keeps a document
            // instance that appears more than once in the list from being added twice to its
            // bucket.
            foreach (int i in ViewNumbers())
            {
                byViews.Add(i, new List<PdfInfo>());
                foreach (PdfInfo p in pdfs)
				{
				    if (i == p.IbmViews)
                    {
                        if (!byViews[i].Contains(p))
                            byViews[i].Add(p);
                    }
				}
            }

            List<PdfInfo> sortedPdfs = new List<PdfInfo>();
            // This second call rebuilds the same descending list, so the buckets are read highest
            // first. For example, views 10, 5, 10 give the order 10, 5, and both 10-view documents
            // come before the 5-view one.
            foreach (int i in ViewNumbers())
			{
			    foreach (PdfInfo p in byViews[i])
			    {
			        sortedPdfs.Add(p);
			    }
			}
            // This uses the same truncation rule as TopXTags: return everything when it is short,
            // otherwise the first number items.
            if (sortedPdfs.Count < number)
                return sortedPdfs;
            else
                return sortedPdfs.GetRange(0, number);
        }

        /// <summary>
        /// Method TopXViewed takes in consideration the view numbers of
        /// a given list of pdfs and a given number.
        /// </summary>
        public List<PdfInfo> TopXViewed(int number, params PdfInfo[] pdfsToOrder)
        {
            Dictionary<int, List<PdfInfo>> byViews = new Dictionary<int, List<PdfInfo>>();

            // Buckets come from the view counts of pdfsToOrder, so every passed document is kept.
            foreach (int i in ViewNumbers(pdfsToOrder))
            {
                byViews.Add(i, new List<PdfInfo>());
                foreach (PdfInfo p in pdfsToOrder)
                {
                    if (i == p.IbmViews)
                    {
                        if (!byViews[i].Contains(p))
                            byViews[i].Add(p);
                    }
                }
            }

            List<PdfInfo> sortedPdfs = new List<PdfInfo>();
            foreach (int i in ViewNumbers(pdfsToOrder))
            {
                foreach (PdfInfo p in byViews[i])
                {
                    sortedPdfs.Add(p);
                }
            }
            if (sortedPdfs.Count < number)
                return sortedPdfs;
            else
                return sortedPdfs.GetRange(0, number);
        }

        #endregion

        #region CONSTRUCTOR
        public PdfGroup(XmlElement root)
        {
            id = Xml.GetAttribute(root, "id");

            // Every child node is cast to XmlElement, so the group element must contain only
            // element children, such as pdf entries. Any other node type makes the cast throw.
            foreach (XmlElement e in root.ChildNodes)
            {
                pdfs.Add(new PdfInfo(e));
            }           
        }

        #region logical constructor, useless withouth XML

        /// <summary>
        /// Method takes two arguments, the id and the pdfs. Not reading from XML.
        /// </summary>
        /// <param name="id">Pdf's id.</param>
        /// <param name="pdfs">List of pdfs.</param>
        public PdfGroup(string id, params PdfInfo[] pdfs)
        {
            this.id = id;
            // The parameter shadows the field, which is why the field is reached through this. A
            // null array makes AddRange throw.
            this.pdfs.AddRange(pdfs);
        }
        #endregion
        #endregion

        #region INSERT AS XML
        public XmlElement InsertAsXml(XmlElement root)
        {
            // Each PdfInfo appends its own pdf child with title, url, views and tag children under
            // this element. This is the same layout that the XML constructor reads back.
            XmlElement element = Xml.CreateElement(root, "pdf_group");
            Xml.AddAttribute(element, "id", id);

            foreach (PdfInfo p in pdfs)
            {
                p.InsertAsXml(element);
            }

            return element;
        }
        #endregion
    }
}
