/*
 * Plain data model for one document entry. Section starts as DefaultSection ("-") and its setter
 * drops null or empty values, so the property never reads back as null or empty.
 */
using System;

namespace MellaLio.Apps.Models
{
    public class Document
    {
        public int Id { get; set; }

        public string Icon { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Date { get; set; }

        public string Lien { get; set; }

        public bool General { get; set; }
        private string _section = DefaultSection;
        public string Section
        {
            get
            {
                return _section;
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                    _section = value;
            }
        }

        public static string DefaultSection { get { return "-"; } }
    }
}
