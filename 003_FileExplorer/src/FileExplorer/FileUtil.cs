/*
 * Fills a tree view with one folder's contents: subfolders under a Folders header, then files
 * under a Files header, each list sorted by path.
 */
using System;
using Bridezo.Controls;
using System.Drawing;

namespace FileExplorer
{
	public static class FileUtil
	{
		public static void Populate(TreeView treeView, string path)
		{
			string[] directories = System.IO.Directory.GetDirectories(path);
			string[] files = System.IO.Directory.GetFiles(path);

			Array.Sort(directories);
			Array.Sort(files);

			// BeginInit and EndInit wrap the clear and refill, and a header is added only when its
			// list is not empty.
			treeView.BeginInit();
			treeView.Items.Clear();

			if (directories.Length > 0)
				treeView.Items.Add(new ItemHeader() { Text = "Folders", Color = Color.Black });

			foreach (string directory in directories)
			{
				treeView.Items.Add(new FileItem(directory, true));
			}

			if (files.Length > 0)
				treeView.Items.Add(new ItemHeader() { Text = "Files", Color = Color.DarkRed });

			foreach (string file in files)
			{
				treeView.Items.Add(new FileItem(file, false));
			}

			treeView.EndInit();
		}
	}
}
