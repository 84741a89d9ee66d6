/*
 * Rewrites Remote Desktop connection files so that a fixed set of settings holds the values listed
 * in ProcessRDP. It works on files dropped onto the window or on every file in the chosen folder.
 * Both paths hand each file to ProcessRDP, which skips anything without an .rdp extension,
 * rewrites matching setting lines in place, adds any missing ones at the top and overwrites the
 * file. Progress and exception messages are appended to txtNotes, so it keeps a running log across
 * runs.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace RDP_Fixer {
    public partial class MainWindow : Window {
        public MainWindow() {
            InitializeComponent();

            // The program's own folder, from its path without the arguments, is the default.
            edFolder.Text = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]);
        }

        private void btSelectFolder_Click(object sender, RoutedEventArgs e) {
            CommonOpenFileDialog Dialog = new CommonOpenFileDialog();
            Dialog.Title = "Select Folder";
            Dialog.IsFolderPicker = true;
            Dialog.InitialDirectory = edFolder.Text;
            Dialog.AddToMostRecentlyUsedList = false;
            Dialog.AllowNonFileSystemItems = false;
            Dialog.EnsureFileExists = true;
            Dialog.EnsurePathExists = true;
            Dialog.EnsureReadOnly = false;
            Dialog.EnsureValidNames = true;
            Dialog.Multiselect = false;
            Dialog.ShowPlacesList = true;

            // Only an Ok result changes the folder; cancelling keeps the previous text.
            if (Dialog.ShowDialog() == CommonFileDialogResult.Ok) {
                edFolder.Text = Dialog.FileName;
            }
        }

        private void Handle_Drop(object sender, DragEventArgs e) {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;

            string[] s = e.Data.GetData(DataFormats.FileDrop, true) as string[];
            if ((s == null) || (s.Length < 1))
                return;

            // One try wraps the whole loop, so an exception in any file stops the files after it,
            // and only its message reaches the log.
            try {
                foreach (string fp in s)
                    ProcessRDP(fp);
            } catch (Exception E) {
                txtNotes.Text += Environment.NewLine + E.Message;
            }
        }

        private void btProcessFolder_Click(object sender, RoutedEventArgs e) {
            try {
                // GetFiles does not search subfolders, and files that are not .rdp are logged as
                // ignored.
                string[] Files = Directory.GetFiles(edFolder.Text);
                foreach (string fName in Files)
                    ProcessRDP(fName);
            } catch (Exception E) {
                txtNotes.Text += Environment.NewLine + E.Message;
            }
        }

        /// <summary>
        /// Returns the text before the first colon, e.g. "server port:i:3389" gives "server port";
        /// a line without a colon is returned whole.
        /// </summary>
        private string StrGetName(string Str) {
            int P = Str.IndexOf(':');
            if (P < 0)
                return Str;

            return Str.Substring(0, P);
        }

        private void ProcessRDP(string FileName) {
            txtNotes.Text += Environment.NewLine + "Processing '" + Path.GetFileName(FileName) + "'... ";
            // The check ignores case, so "A.RDP" is processed too.
            if (Path.GetExtension(FileName).ToLower() != ".rdp") {
                txtNotes.Text += "[ignored]";
                return;
            }

            List<string> l = new List<string>(File.ReadAllLines(FileName));
            List<string> Names = new List<string>();
            List<string> Params = new List<string>();
            List<bool> Flags = new List<bool>();

            Names.Add("authentication level");
            Params.Add(":i:2");

            Names.Add("prompt for credentials");
            Params.Add(":i:1");

            Names.Add("prompt for credentials on client");
            Params.Add(":i:1");

            Names.Add("promptcredentialonce");
            Params.Add(":i:0");

            Names.Add("public mode");
            Params.Add(":i:0");

            Names.Add("server port");
            Params.Add(":i:13344");

            Names.Add("username");
            // The user name comes from the file name with underscores turned into spaces, e.g.
            // "ops_admin.rdp" gives "ops admin".
            Params.Add(":s:" + Path.GetFileNameWithoutExtension(FileName).Replace("_", " "));

            // Flags matches Names and Params by index, so the three lists must keep the same
            // length and order.
            for (int i = 0; i < Names.Count; ++i)
                Flags.Add(false);

            for (int i = 0; i < l.Count; ++i) {
                // Matching uses the lowercased line, so "Server Port:i:3389" is also rewritten,
                // taking the lowercase name from Names; every line with a matching name is
                // rewritten.
                string s = l[i].ToLower();
                for (int j = 0; j < Names.Count; ++j) {
                    if (StrGetName(s) == Names[j]) {
                        l[i] = Names[j] + Params[j];
                        Flags[j] = true;
                        break;
                    }
                }
            }

            // Each missing setting is inserted at index 0, so they end up at the top in reverse of
            // their order in Names.
            for (int i = 0; i < Names.Count; ++i) {
                if (!Flags[i]) {
                    l.Insert(0, Names[i] + Params[i]);
                }
            }

            File.WriteAllLines(FileName, l.ToArray());

            txtNotes.Text += "[done]";
        }
    }
}
