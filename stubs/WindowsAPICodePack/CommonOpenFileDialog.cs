// Stand-in for Microsoft.WindowsAPICodePack (Dialogs, Taskbar), which the package feed here does
// not serve. The open dialog hands on to WPF's own OpenFolderDialog and OpenFileDialog.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog : IDisposable
    {
        public bool IsFolderPicker { get; set; }
        public bool Multiselect { get; set; }
        public string Title { get; set; }
        public IEnumerable<string> FileNames { get; private set; } = new string[0];
        public string FileName => FileNames.FirstOrDefault() ?? string.Empty;

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                var folders = new OpenFolderDialog { Title = Title, Multiselect = Multiselect };
                if (folders.ShowDialog() != true) return CommonFileDialogResult.Cancel;
                FileNames = folders.FolderNames;
            }
            else
            {
                var files = new OpenFileDialog { Title = Title, Multiselect = Multiselect };
                if (files.ShowDialog() != true) return CommonFileDialogResult.Cancel;
                FileNames = files.FileNames;
            }
            return CommonFileDialogResult.Ok;
        }

        /// <summary>
        /// An empty body here, whereas the library's dialog frees its native Windows dialog on
        /// Dispose; this stub builds a new WPF dialog on each ShowDialog call.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
