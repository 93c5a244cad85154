/*
 * A tree-view header row that shows a billing date above an amount, with a 32-pixel icon button.
 * Clicking the icon opens the operator's usage page in the default browser. The constructor only
 * rebuilds the shared static grid layout. Img, Date and Facture must be set before Display is
 * called, because Display reads them once to fill the labels and to load the icon from an embedded
 * resource. Display adds a new grid every time it runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Configuration;
using Bridezo;
using Bridezo.Controls;
using Bridezo.Controls.Classes;
using Bridezo.OpenGL;

namespace FileExplorer
{	
	internal class SuiviConsoHeader : TreeViewItem
	{
		private Grid grid;
		public static readonly int ItemHeight = 100;
		private Label label;
		private ImageButton imgButton;
		private ScrollPanel p;
		/// <summary>
		/// Shared by every header. Each constructor replaces it with a new, identical definition.
		/// </summary>
		private static GridDefinition gridDefinition;
		private string _url = ConfigurationManager.AppSettings["UsageUrl"];
		private string _img;
		private string _date;
		private string _facture; 
		private bool _populated;
		
    	public string Img {
    		get { return _img;}
    		set { _img= value;}
    	}
    	public string Date{
    		get { return _date;}
    		set { _date= value;}
    	}
    	public string Facture{
    		get { return _facture;}
    		set { _facture= value;}
    	}
    	public bool Populated{
    		get { return _populated;}
    		set { _populated= value;}
    	}
    	
		public SuiviConsoHeader()
		{
			CreateStates();
		}
		
		public void Display()
		{
			grid = new Grid();
			grid.Margin = new Margin(0);
			
			grid.Definition = gridDefinition;

			HasItems = false;
			Controls.Add(grid);
			label = new Label { 
									TextColor = System.Drawing.Color.FromArgb(0,80,255),
									Text = this.Date,
									Font = FontSprite.Bold,
									Alignment = Alignment.CenterCenter,
									LineAlignment = Alignment.CenterCenter,
									Margin = new Margin(4, 2, 10, 2),
									Alpha = 150
								};

			grid.Controls.Add(0, label);
			label = new Label { 
									TextColor = System.Drawing.Color.FromArgb(0,80,255),
									Text = this.Facture,
									Font = FontSprite.Bold,
									LineAlignment = Alignment.CenterCenter,
									Margin = new Margin(4, 2, 10, 2),
									ScaleFactor = 0.9f,
									Alpha = 150								
								};

			grid.Controls.Add(1, label);
			Stream stream = null;
			Texture image = new Texture();
			// Img is used as the resource name after the Demo.Images. prefix. If no embedded
			// resource has that name, the stream is null.
			stream = Assembly.GetCallingAssembly().GetManifestResourceStream("Demo.Images."+this.Img);
			using (stream)
				image.LoadFromStream(stream);
			imgButton = new ImageButton { Color = System.Drawing.Color.White, Image = image, PressedImage = image, Size = new System.Drawing.Size(32, 32), Margin = new Margin(0, 6, 10, 6) };
			imgButton.Click += new EventHandler((sender, e) => { GoToWebSite(); } );
			grid.Controls.Add(2, imgButton);			
			HasItems = false;
			// Keeps the current width and sets only the height, to ItemHeight.
			Size = new System.Drawing.Size(Width, ItemHeight);
		}

		private void GoToWebSite()
		{
			Process proc = new Process();
			proc.StartInfo.FileName = "xdg-open";
			proc.StartInfo.Arguments = _url;	
			
			proc.Start();
		}

		private static void CreateStates()
		{
			gridDefinition = new GridDefinition();
			// Two rows of 50 fill the 100-high item. The second column is fixed at 42, and the
			// first column takes the rest of the width.
			gridDefinition.Rows.AddRange((ItemHeight / 2), (ItemHeight / 2));
			gridDefinition.Columns.AddRange(1f, 42);
			gridDefinition.CreateCell(0, 0, 2, 1);
			gridDefinition.CreateCell(0, 1, 1, 1);
			gridDefinition.CreateCell(1, 0, 1, 1);
		}

		/// <summary>
		/// The empty override means clicking the row itself does nothing. Only the icon button
		/// responds to a click.
		/// </summary>
		public override void OnClick()
		{
		}

		private string RandomNumber()
		{
			string[] TableauNbrRandom = {"0", "05", "10", "15", "20", "25", "30", "35", "40", "45", "50" };
			Random rnd = new Random();			
			return TableauNbrRandom[rnd.Next(0, TableauNbrRandom.Length)];
		}
		
	}
}
