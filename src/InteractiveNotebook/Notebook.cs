/*
 * Holds a notebook of chapters, each an ordered list of text sections, that is loaded from XML and
 * can be written back to XML. Notebook reads its layout attributes and builds one NotebookChapter
 * per child element, passing itself in so each chapter can read MaxCharsPerLine when text is added
 * later. Chapters create sections on demand through AddText and AddTextAfter and split long lines
 * at spaces. Notebook.InsertAsXml writes the layout attributes onto the given root, then each
 * chapter adds its own element beneath it.
 */
using System;
using System.Xml;
using Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace InteractiveNotebook {
    /// <summary>
    /// One section's id, visibility and lines; the fields are public so NotebookChapter can read
    /// them and replace the text list directly.
    /// </summary>
    public class NotebookSection {
        public string id;
        public bool visible;
        public List<string> text = new List<string>();
        public NotebookSection(string id, List<string> text, bool visible) {
            this.id = id;
            this.text = text;
            this.visible = visible;
        }
        /// <summary>
        /// Leaves text as the empty list from the field initializer.
        /// </summary>
        public NotebookSection(string id, bool visible) {
            this.id = id;
            this.visible = visible;
        }
    }
    public class NotebookChapter {
        private Notebook notebook;
        private string id;
        private bool visible;
        /// <summary>
        /// Builds a new list on each read, in section order, so callers see the ids but cannot
        /// reorder or change the sections.
        /// </summary>
        public ReadOnlyCollection<string> Index {
            get {
                List<string> tmp_index = new List<string>();
                foreach (NotebookSection section in sections) {
                    tmp_index.Add(section.id);
                }
                return tmp_index.AsReadOnly();
            }
        }
        public string Id {
            get {
                return id;
            }
        }
        public bool Visible {
            get {
                return visible;
            }
        }
        private List<NotebookSection> sections = new List<NotebookSection>();
        /// <summary>
        /// Unknown attributes are ignored; a missing id stays null and a missing visible stays
        /// false, and CONVERT.ParseBool is given false as its fallback.
        /// </summary>
        public NotebookChapter(XmlElement root, Notebook notebook) {
            this.notebook = notebook;
            foreach (XmlAttribute attribute in root.Attributes) {
                switch (attribute.Name) {
                    case "id":
                        this.id = attribute.Value;
                        break;
                    case "visible":
                        this.visible = CONVERT.ParseBool(attribute.Value, false);
                        break;
                }
            }
            // Each child node is cast to XmlElement and becomes one section; element names are not
            // checked, so only the attributes matter.
            foreach (XmlElement element in root.ChildNodes) {
                string section_id = null;
                bool visible = false;
                foreach (XmlAttribute attribute in element.Attributes) {
                    switch (attribute.Name) {
                        case "id":
                            section_id = attribute.Value;
                            break;
                        case "visible":
                            visible = CONVERT.ParseBool(attribute.Value, false);
                            break;
                    }
                }
                List<string> text = new List<string>();
                // Lines come only from the "text" attribute of each grandchild element, in
                // document order.
                foreach (XmlElement sub_element in element.ChildNodes) {
                    foreach (XmlAttribute attribute in sub_element.Attributes) {
                        switch (attribute.Name) {
                            case "text":
                                text.Add(attribute.Value);
                                break;
                        }
                    }
                }
                NotebookSection section = new NotebookSection(section_id, text, visible);
                this.sections.Add(section);
            }
        }
        public NotebookChapter(string id, bool visible, Notebook notebook) {
            this.notebook = notebook;
            this.id = id;
            this.visible = visible;
        }
        /// <summary>
        /// Returns the section's live list rather than a copy, so changes to it change the chapter;
        /// null when no section has that id.
        /// </summary>
        public List<string> GetSectionTextById(string id) {
            NotebookSection section = GetSectionById(id);
            if (section != null) {
                return section.text;
            }
            return null;
        }
        /// <summary>
        /// Linear scan in which the first match wins, so with duplicate ids the later sections are
        /// never found.
        /// </summary>
        private NotebookSection GetSectionById(string id) {
            foreach (NotebookSection section in sections) {
                if (section.id == id) {
                    return section;
                }
            }
            return null;
        }
        public void AddTextAfter(string sectionId, string insertAfterId, params string[] text) {
            AddTextAfter(sectionId, insertAfterId, true, text);
        }
        /// <summary>
        /// Position is only set when the section is new: it goes directly after insertAfterId, or
        /// at the end when that id is not found. An existing section keeps its place and only gets
        /// the text.
        /// </summary>
        public void AddTextAfter(string sectionId, string insertAfterId, bool append, params string[] text) {
            if (GetSectionById(sectionId) == null) {
                NotebookSection section = new NotebookSection(sectionId, true);
                int index_of_section = sections.IndexOf(GetSectionById(insertAfterId));
                if (index_of_section >= 0) {
                    sections.Insert(index_of_section + 1, section);
                }
                else {
                    sections.Add(section);
                }
            }
            AddText(sectionId, append, text);
        }
        public void AddText(string sectionId, params string[] text) {
            AddText(sectionId, true, text);
        }
        /// <summary>
        /// With append and an existing section, lines extend its list. Otherwise a fresh list is
        /// used, either replacing the old text or forming a new visible section at the end.
        /// </summary>
        public void AddText(string sectionId, bool append, params string[] text) {
            List<string> new_text;
            NotebookSection section = GetSectionById(sectionId);
            if (append && section != null)
            {
                new_text = section.text;
            }
            else
            {
                new_text = new List<string>();
                if (section == null)
                {
                    section = new NotebookSection(sectionId, new_text, true);
                    sections.Add(section);
                }
                else
                {
                    section.text = new_text;
                }
            }
            foreach (string line in text)
			{
				// A MaxCharsPerLine of zero or less turns wrapping off.
				if (notebook.MaxCharsPerLine > 0 && line.Length > notebook.MaxCharsPerLine) {
					String tmp_line = line;
					while (tmp_line.Length > notebook.MaxCharsPerLine) {
						// The search runs backwards from index MaxCharsPerLine, so each piece is
						// at most that long. With 10 and "hello brave new world", the space at 5
						// gives "hello", then the space at 9 gives "brave new", and "world" is
						// left over.
						int last_space = tmp_line.LastIndexOf(' ', notebook.MaxCharsPerLine);
						// With no space in range, the line is cut hard at MaxCharsPerLine
						// characters.
						if (last_space < 0) {
							new_text.Add(tmp_line.Substring(0, notebook.MaxCharsPerLine));
							tmp_line = tmp_line.Substring(notebook.MaxCharsPerLine);
							continue;
						}
						new_text.Add(tmp_line.Substring(0, last_space));
						// Skips the space at the break so the next piece does not start with it.
						tmp_line = tmp_line.Substring(last_space + 1);
					}
					// Adds the remainder, which is at most MaxCharsPerLine characters long.
					new_text.Add(tmp_line);
				} else {
					new_text.Add(line);
				}
            }
        }
        /// <summary>
        /// Writes sections as "sectionId" elements with one "entry" child per line; it returns the
        /// root it was given, not the new chapter element.
        /// </summary>
        public XmlElement InsertAsXml(XmlElement root) {
            XmlElement element = Utils.Xml.CreateElement(root, "chapter");
            Utils.Xml.AddAttribute(element, "id", this.id);
            Utils.Xml.AddAttribute(element, "visible", this.visible);
            foreach (NotebookSection section in sections) {
                XmlElement sub_element = Utils.Xml.CreateElement(element, "sectionId");
                Utils.Xml.AddAttribute(sub_element, "id", section.id);
                Utils.Xml.AddAttribute(sub_element, "visible", section.visible);
                foreach (string text in section.text) {
                    XmlElement tag = Utils.Xml.CreateElement(sub_element, "entry");
                    Utils.Xml.AddAttribute(tag, "text", text);
                }
            }
            return root;
        }
    }
    public class Notebook {
        private List<NotebookChapter> chapters = new List<NotebookChapter>();
        public ReadOnlyCollection<NotebookChapter> Chapters {
            get {
                return chapters.AsReadOnly();
            }
        }
        private int maxCharsPerLine;
        public int MaxCharsPerLine {
            get {
                return maxCharsPerLine;
            }
        }
        private int linesPerPage;
        public int LinesPerPage {
            get {
                return linesPerPage;
            }
        }
        private float lineHeight;
        public float LineHeight {
            get {
                return lineHeight;
            }
        }
        /// <summary>
        /// Missing attributes leave the layout values at zero, so chars_per_line omitted means no
        /// wrapping in AddText.
        /// </summary>
        public Notebook(XmlElement root) {
            foreach (XmlAttribute attribute in root.Attributes) {
                switch (attribute.Name) {
                    case "chars_per_line":
                        this.maxCharsPerLine = CONVERT.ParseInt(attribute.Value);
                        break;
                    case "lines_per_page":
                        this.linesPerPage = CONVERT.ParseInt(attribute.Value);
                        break;
                    case "line_height":
                        this.lineHeight = (float)CONVERT.ParseDouble(attribute.Value);
                        break;
                }
            }
            // As in the chapter constructor, every child node is cast to XmlElement.
            foreach (XmlElement element in root.ChildNodes) {
                chapters.Add(new NotebookChapter(element, this));
            }
        }
        public Notebook(int maxCharsPerLine, int linesPerPage, float lineHeight) {
            this.maxCharsPerLine = maxCharsPerLine;
            this.linesPerPage = linesPerPage;
            this.lineHeight = lineHeight;
        }
        /// <summary>
        /// Returns the first chapter whose Id matches, or null when none does.
        /// </summary>
        public NotebookChapter GetChapterById(string id) {
            NotebookChapter chapter = null;
            foreach (NotebookChapter ch in chapters) {
                if (ch.Id == id) {
                    chapter = ch;
                    break;
                }
            }
            return chapter;
        }
        /// <summary>
        /// Adds without checking for duplicates.
        /// </summary>
        public void AddChapter(NotebookChapter chapter) {
            chapters.Add(chapter);
        }
        public void AddChapterAfter(NotebookChapter chapter, string insertAfterId) {
            // Does nothing if this chapter object is already in the list; an unknown insertAfterId
            // puts it at the end.
            if (chapters.IndexOf(chapter) < 0) {
                int index_of_chapter = chapters.IndexOf(GetChapterById(insertAfterId));
                if (index_of_chapter >= 0) {
                    chapters.Insert(index_of_chapter + 1, chapter);
                }
                else {
                    chapters.Add(chapter);
                }
            }
        }
        /// <summary>
        /// Writes the layout attributes onto root itself rather than onto a new element, then each
        /// chapter adds its own element beneath root.
        /// </summary>
        public XmlElement InsertAsXml(XmlElement root) {
            Utils.Xml.AddAttribute(root, "chars_per_line", this.maxCharsPerLine);
            Utils.Xml.AddAttribute(root, "lines_per_page", this.linesPerPage);
            Utils.Xml.AddAttribute(root, "line_height", this.lineHeight);
            foreach (NotebookChapter chapter in chapters) {
                chapter.InsertAsXml(root);
            }
            return root;
        }
    }
}
