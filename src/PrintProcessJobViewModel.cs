/*
 * Holds what a print-process job dialog edits: a name, switches for pausing and for deleting the
 * source, and files with a full path, an optional size and a selection flag.
 */
using System.Collections.Generic;

namespace Print3dViewModel
{
    public class PrintProcessJobViewModel
    {
        public string Name { get; set; }

        public List<File> Files { get; } = new List<File>();

        public bool InitiallyPaused { get; set; }

        public bool DeleteSourceJob { get; set; }

        public class File
        {
            public string FullPath { get; set; }

            public long? Size { get; set; }

            public bool Selected { get; set; }
        }
    }
}
