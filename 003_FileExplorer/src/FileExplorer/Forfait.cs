/*
 * Tree view item showing one usage counter: an icon, the consumed amount in red, a progress bar of
 * consumed against total, the total and, for voice items, a description. Callers set Img, Type,
 * Total, Current and, for voice items, Description, then call Display once to build the controls.
 * Voice values are read as hour-and-minute strings and converted to minutes; other types take the
 * second space-separated token as a whole number. Layout comes from a grid definition shared by
 * all instances.
 */
using System;
using System.Collections.Generic;

using Bridezo;
using Bridezo.Controls;
using Bridezo.Controls.Classes;
using Bridezo.OpenGL;
using System.IO;
using System.Reflection;

namespace FileExplorer
{
    public class Forfait: TreeViewItem
    {
        /// <summary>
        /// Matches the 40 + 40 + 30 row heights of the grid definition.
        /// </summary>
        public static readonly int ItemHeight = 110;
        private Grid grid;
        private Label label;
        private ScrollPanel p;

        #region Public static properties
        
        /// <summary>
        /// Name of an image embedded under "Demo.Images."; Display throws if it is missing.
        /// </summary>
        public string Img { get; set; }
        
        /// <summary>
        /// "voice" selects minute parsing and the description label; any other value uses token
        /// parsing.
        /// </summary>
        public string Type { get; set; }
        public string Total { get; set; }
        public string Current { get; set; }
        public string Description { get; set; }
        public bool Populated { get; set; }

        /// <summary>
        /// Rebuilds the shared static grid definition on every construction, so it exists before
        /// Display assigns it.
        /// </summary>
        public Forfait()
        {
            CreateStates();
        }
        #endregion

        private static GridDefinition gridDefinition;

        #region  Public instance methods
        /// <summary>
        /// Each call adds a new grid, so it runs once per item. Cell indices 0 to 4 match the five
        /// cells CreateStates creates: icon, consumed, bar, total and description.
        /// </summary>
        public void Display()
        {
            grid = new Grid();
            grid.Margin = new Margin(0);
            grid.Definition = gridDefinition;
            this.HasItems = false;
            this.Controls.Add(grid);

            PictureBox pictureBox = new PictureBox
            {
                Margin = new Margin(10, 15, 10, 15),
                Size = new System.Drawing.Size(48, 48),
            };

            System.IO.Stream pngStream = null;
            Bridezo.OpenGL.Texture tex = new Bridezo.OpenGL.Texture();

            pngStream = Assembly.GetCallingAssembly().GetManifestResourceStream("Demo.Images." + Img);
            using (pngStream)
                tex.LoadFromStream(pngStream);
            pictureBox.Image = tex;
            grid.Controls.Add(0, pictureBox);

            int forfait = 0;
            int conso = 0;

            
            if (Type.Equals("voice"))
            {
                forfait = getTimeInMin(Total);
                conso = getTimeInMin(Current);
                label = new Label { Text = "Forfait " + Description, Font = FontSprite.Regular, LineMode = LineMode.TrimWidth, Margin = new Margin(0, 0, 0, 0), Alignment = Bridezo.OpenGL.Alignment.MiddleLeft, LineAlignment = Bridezo.OpenGL.Alignment.MiddleLeft, ScaleFactor = 0.75f, Alpha = 150 };
                grid.Controls.Add(4, label);
            }
            else
            {
                // Non-voice values take the second space-separated token, and Current keeps only
                // the part before a comma; "A 500 B" gives 500 and "A 12,5 B" gives 12.
                forfait = int.Parse(Total.Split(' ')[1]);
                conso = int.Parse(Current.Split(' ')[1].Split(',')[0]);
            }        

            // On affiche le temps total accordé
            label = new Label { Text = Total.Split('m')[0], Font = FontSprite.Regular, LineMode = LineMode.TrimWidth, Margin = new Margin(4, 2, 10, 2), Alignment = Bridezo.OpenGL.Alignment.TopLeft, LineAlignment = Bridezo.OpenGL.Alignment.TopLeft, ScaleFactor = 0.65f, Alpha = 50 };
            // Shows Total up to its first 'm', so "2H00m" is shown as "2H00".
            grid.Controls.Add(3, label);
        
            // On affiche le temps consommé en rouge
            label = new Label { Text = Current, Font = FontSprite.Bold, LineMode = LineMode.TrimWidth, Margin = new Margin(4, 2, 10, 2), Alignment = Bridezo.OpenGL.Alignment.MiddleLeft, LineAlignment = Bridezo.OpenGL.Alignment.Center, ScaleFactor = 0.85f, Alpha = 150, TextColor = System.Drawing.Color.Red };
            grid.Controls.Add(1, label);

            ProgressBar progressBar = new ProgressBar
            {
                 Height =20,
                 Value = conso,
                 Maximum = forfait,
                 Width = 300,
                 ReadOnly = true,
                 DisplayValue = false,
                 Color = System.Drawing.Color.Green,
            };

            // Only exact equality turns the bar red; otherwise it stays green.
            if (forfait == conso)
                progressBar.Color = System.Drawing.Color.Red;
            grid.Controls.Add(2, progressBar);
            
            this.HasItems = false;
            this.Size = new System.Drawing.Size(this.Width, ItemHeight);
        }

        #endregion
        /// <summary>
        /// Creates the states
        /// </summary>
        private static void CreateStates()
        {
            GridDefinition gd = new GridDefinition();

            // Three rows of 40, 40 and 30 and three columns of 100, 300 and 50.
            gd.Rows.AddRange(40, 40, 30);
            gd.Columns.AddRange(100, 300, 50);

            gd.CreateCell(0, 0, 1, 3);
            gd.CreateCell(1, 0, 1, 1);
            gd.CreateCell(1, 1, 1, 1);
            gd.CreateCell(2, 1, 1, 1);
            gd.CreateCell(1, 2, 1, 1);

            gridDefinition = gd;
        }

        /// <summary>
        /// Retourne en minutes le Par exemple 93 pour 1H33m
        /// </summary>
        /// <param name="timevar"></param>
        /// <returns></returns>
        private int getTimeInMin(string timevar)
        {
            // Splits at 'H': "1H33m" gives 1 hour and 33 minutes, so 93, while "45m" has no 'H'
            // and gives 45. int.Parse throws if anything else is left in either part.
            string[] arr = timevar.Split('H');
            string heures = "";
            string minutes = "";
            if (arr.Length == 1)
            {
                minutes = arr[0].Split('m')[0];
                heures = "0";
            }            
            else
            {
                minutes = arr[1].Split('m')[0];
                heures = arr[0];
            }
            return int.Parse(heures) * 60 + int.Parse(minutes);
        }

        /// <summary>
        /// Empty body, so clicking the item does nothing here.
        /// </summary>
        public override void OnClick()
        {
        }
        
        private string RandomNumber()
        {
            string[] Numbers = new string[] {
                        "0"
                        , "05"
                        , "10"
                        , "15"
                        , "20"
                        , "25"
                        , "30"
                        , "35"
                        , "40"
                        , "45"
                        , "50"
                        	
                    };
                    
                    Random random = new Random();

                    return (Numbers[random.Next(0, Numbers.Length)]);
        }
    }
}
