/*
 * Builds a fixed-height tree-view row that shows an embedded icon beside a bold red caption. Every
 * constructor call rebuilds one grid layout that all instances share. Display then fills a new
 * grid with a picture box and a label, so Img and Txt must be set before Display is called.
 */
namespace FileExplorer {
    using Bridezo.Controls.Classes;
    using Bridezo.Controls;
    using System.Reflection;
    using Bridezo.OpenGL;
    using System.Drawing;
    using System;
    using System.Collections.Generic;
    using System.IO;

    class NormalItem : TreeViewItem {
        string img;
        string txt;
        bool populated;

        public string Img {
            get { return img; }
            set { img = value; }
        }
        public string Txt {
            get { return txt; }
            set { txt = value; }
        }
        public bool Populated {
            get { return populated; }
            set { populated = value; }
        }
        Grid grid;
        Label label;
        ScrollPanel p;

        /// <summary>
        /// Shared by all instances and replaced by each constructor call. Every grid created by
        /// Display uses the most recent definition.
        /// </summary>
        static GridDefinition gridDefinition;
        /// <summary>
        /// Used both as the grid's single row height and as the item height, so the two always
        /// agree.
        /// </summary>
        public static readonly int ItemHeight = 100;

        public NormalItem() {
            CreateStates();
        }

        /// <summary>
        /// Adds a new grid to the item's controls each time it runs, and reads Img and Txt at that
        /// moment.
        /// </summary>
        public void Display() {
            //Create the grid
            grid = new Grid();
            grid.Margin = new Margin(0);
            grid.Definition = gridDefinition;
            base.HasItems = false;
            base.Controls.Add( grid );

            //Create the picturebox
            PictureBox pb = new PictureBox();
            pb.Margin = new Margin( 10, 10, 10, 10 );
            // A 48-pixel icon plus 10-pixel margins on each side takes 68 pixels, which fits the
            // 100-pixel first column and row.
            pb.Size = new Size( 48, 48 );
            //Prepare the streams
            Stream str = null;
            //Actually load the file
            Texture t = new Texture();
            // The resource is looked up in the assembly of the method that called Display, under
            // "Demo.Images." plus Img. For example, Img "icon.png" reads "Demo.Images.icon.png".
            // GetManifestResourceStream returns null when no resource has that exact name.
            str = Assembly.GetCallingAssembly().GetManifestResourceStream( "Demo.Images." + Img );
            using ( str )
                t.LoadFromStream( str );
            pb.Image = t;
            grid.Controls.Add( 0, pb );

            //Also create the label
            label = new Label();
            label.TextColor = Color.Red;
            label.Text = Txt;
            label.Font = FontSprite.Bold;
            label.LineAlignment = Alignment.Center;
            label.Margin = new Margin( 4, 2, 10, 2 );
            label.Alpha = 150;
            grid.Controls.Add( 1, label );

            base.HasItems = false;
            // Keeps the current width and fixes the height at ItemHeight, matching the grid row.
            base.Size = new Size( base.Width, ItemHeight );
        }

        static void CreateStates() {
            GridDefinition def = new GridDefinition();
            def.Rows.AddRange( ItemHeight );
            // The columns are 100 pixels for the icon, a stretched column for the caption, and 50
            // pixels at the right. Only the first two columns get cells, so the last one stays
            // empty.
            def.Columns.AddRange( 100, 1.0f, 50 );

            //Create a cell at column 0, row 0.
            def.CreateCell( 0, 0, 1, 1 );
            //Create a stretched cell at column 1, row 0.
            def.CreateCell( 1, 0, 1, 1 );
            gridDefinition = def;
        }

        public override void OnClick() {
        }

        string RandomNumber() {
            string[] numbers = new string[]  { "0", 
		                                       "05",
		                                       "10",
		                                       "15",
		                                       "20",
		                                       "25",
		                                       "30",
		                                       "35",
		                                       "40",
		                                       "45",
		                                       "50"
                                             };
            Random r = new Random();
            return numbers[r.Next( 0, numbers.Length )];
        }


    }
}
