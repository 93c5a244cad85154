/*
 * Downloads the subscriber's usage page over HTTP, cleans it into a text file with one line per
 * source line, and turns lines at fixed positions into tree view items; it also shows an About
 * page. OnShown calls PopulateUsage, which runs GetHtml, FormatOneFile, ReadFile and
 * insertItems in that order, and each step reads what the previous one left on disk under _path or
 * in the item fields. ReadFile fills svch, forfait, sms, consoInternet, horsForfait and report,
 * and insertItems adds whichever of them are non-null to the tree. ShowAbout and
 * GoBackToNode swap the tree view's page and share lastPage to return to where the user was.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;
using System.Configuration;

using Bridezo;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.Visuals;
using Bridezo.Animations;
using Bridezo.Controls.Classes;
using Bridezo.Controls.Interfaces;
using System.Reflection;

namespace FileExplorer
{
	public class ExplorerWindow : Window
	{
		 private TreeView treeView;
		 /// <summary>
		 /// The first entry is the main plan, created by ReadFile's case 23; GetForfait then sets
		 /// its Total and Description and appends one entry per option.
		 /// </summary>
		 private List<Forfait> forfait;
		 /// <summary>
		 /// Created by ReadFile's case 49 and completed by case 62, which dereferences it and so
		 /// depends on case 49 having run first.
		 /// </summary>
		 private Forfait consoInternet;
		 private NormalItem sms;
		 private NormalItem horsForfait;
		 private NormalItem report;
		 /// <summary>
		 /// Header item; its Date and Facture come from ReadFile's cases 16 and 81.
		 /// </summary>
		 private SuiviConsoHeader svch;
		 
		 private Panel aboutPanel;
     /// <summary>
     /// About page descriptor, built on the first ShowAbout call and reused afterwards.
     /// </summary>
     private PageDescriptor aboutPage;
     /// <summary>
     /// Page that was showing before the About page opened; GoBackToNode restores it.
     /// </summary>
     private IPage lastPage;
     private BackgroundVisual background;

		 //this is supposed to be the bkapth url (setting UsageUrl of app.config)
		 private string _url = ConfigurationManager.AppSettings["UsageUrl"];

		 //the local path to save the file with 
		 private string _path = Path.GetTempPath();

		 //the file name to save the html part of the webpage data 
		 private string _fileName = "outbt.html";

		 private ImageToolbar dlgToolbar = new ImageToolbar()
		 {
			 ButtonSize = new System.Drawing.Size(64, 64),
			 Color = System.Drawing.Color.DarkRed
		 };
		
		 public ExplorerWindow ()
		 {
				// Four-color gradient behind the controls; OnLayout sizes it and Visuals exposes
				// it.
				background = new BackgroundVisual()
				{
					Colors = new System.Drawing.Color[] {
						System.Drawing.Color.LightGray,
						System.Drawing.Color.White,
						System.Drawing.Color.White,
						System.Drawing.Color.LightGray
					}
				};

				// Must run before treeView is used below, where its Button is assigned.
				CreateTreeView ();
			 
                base.InputBgColor = System.Drawing.Color.SlateGray;

                Button btn = new Button()
                {
                    Text = "?",
                    Toggle = true,
                    ShadowedText = true,
                    Style = RenderStyle.Textured,
                    Color = System.Drawing.Color.FromArgb(48, 48, 48),                   
                };
                // Both this button and setinfbutton open the About page; ShowAbout never
                // reads its string argument.
                btn.Click += (s,e) => ShowAbout("pouet");
                btn.Size = new System.Drawing.Size(80, 54);

                System.IO.Stream stream = null;
                Bridezo.OpenGL.Texture texture = new Bridezo.OpenGL.Texture();

                // The icon is read from a resource embedded in the assembly, and the same texture
                // serves as both the normal and the pressed image.
                stream = Assembly.GetCallingAssembly().GetManifestResourceStream("Demo.Images.help-icon.png");
                using (stream)
                    texture.LoadFromStream(stream);

                ImageButton setinfbutton = new ImageButton()
                {
                    Color = System.Drawing.Color.White,
                    Image = texture,
                    PressedImage = texture,
                    Size = new System.Drawing.Size(32, 32),
                    Margin = new Margin(0),
                };
                setinfbutton.Click += (s, e) => ShowAbout("pouet");

                treeView.Button = btn;
                // OnScreenLoaded unsubscribes itself, so it runs only once.
                Screen.Loaded += OnScreenLoaded;

                this.ControlFlags = ControlFlags.Fill;
                this.Invalidate(InvalidationFlag.Size | InvalidationFlag.Parent);
        }
		 
		/// <summary>
		/// Resizes the background to the scaled client bounds only when layout, bounds or size are
		/// flagged invalid, then lets the base class lay out the children.
		/// </summary>
		protected override void OnLayout ()
		{
			//Always layout a window with client bounds
			if (CheckFlag(InvalidationFlag.Layout | InvalidationFlag.Bounds | InvalidationFlag.Size)) 
			{
				//Set bounds of the background image
				background.Bounds = Scale (ClientBounds);
			}

			base.OnLayout ();
		}
		
		/// <summary>
		/// Pass-thru method used by action event in visual layout
		/// </summary>
		/// <param name="str">String.</param>
		public void ShowAbout(String str)
		{
			//Create page container
			if(aboutPanel == null)
			{

				// The panel, grid, label and page descriptor are built only on the first call;
				// later calls reuse aboutPage unchanged.
				aboutPanel = new Panel()
				{
					//Panel doesn't handle fore-color for text and shit like that so 
					//we have to stipulate it here.
					TextColor = System.Drawing.Color.Black
				};

				Panel panel = aboutPanel;
				{
					
					Grid grid = new Grid();
					grid.Margin = new Margin(4,10,4,10);
					{
						//Set definition first
						GridDefinition gd = new GridDefinition();
						// One row and one column of weight 1.0 give the single cell the whole
						// panel, minus the grid margin.
						gd.Rows.AddRange ( 
							1.0f
						);
						gd.Columns.AddRange ( 
							1.0f
						);

						// A single cell covering that row and column; AddControl below puts the
						// text into it at index 0.
						gd.CreateCell(0,0,1,1);

						//Assign definition
						grid.Definition = gd;
					}
					panel.Controls.Add(grid);
					
					Bridezo.Visuals.RenderStyle renderStyle1 = Bridezo.Visuals.RenderStyle.Textured;
                    
                    // Holds the newline-separated text built below; it is wrapped in a light gray
                    // TextureDecorator before going into the grid.
                    Label label = new Label()
                    {
                        Font = FontSprite.Regular,
                        LineMode = LineMode.TrimWidth,
                        Margin = new Margin(4, 2, 4, 2)
                    };
                    
                    label.Text = "Suivi conso pour forfait Bouygues Telecom\n\n";
                    label.Text += "Author : Jean Dupont {Jdupont}\n\n";
                    label.Text+="Description :\n";
                    label.Text += "Ce logiciel permet d'avoir accès aux informations concernant votre forfait.\n\n";
                    label.Text += "Note : Ce logiciel ne marche pas en Wifi.\n\n";
                    label.Text += "Si vous rencontrez des problèmes, contactez-moi via http://blog.jdupont.example";

					 TextureDecorator wrapper = new TextureDecorator
					 {
						 Color = System.Drawing.Color.LightGray,
						 Gradiented = false,
						 TextColor = System.Drawing.Color.Black,
						 Control = label
						 , Margin = new Margin(4, 2, 4, 0)
					};

					grid.AddControl (0, wrapper);

					Button epExit = new Button() {
						 Size = new System.Drawing.Size(80, 64)
						 , Text = "OK"
						 , Color = System.Drawing.Color.DarkBlue
						 , Style = renderStyle1
					};
					// OK returns to the page saved in lastPage.
					epExit.Click += (s, e) => GoBackToNode();

					aboutPage = new PageDescriptor () {
						 Control = panel, 
						 Title = "About",
						 ParentPage = null, 
						 Button = epExit
					 };
				}
			}
         // The header turns blue while the About page shows; GoBackToNode sets it back to black
         // and calls PreLoad after the change in the same way.
         treeView.Header.Color = System.Drawing.Color.FromArgb( 0, 80, 255 );
			treeView.Header.PreLoad();
		   //save the last isms page so we can get back to it 
			lastPage = treeView.Page;

			//Set the page and do loading animations
			treeView.Page = aboutPage;
		}
		
		private void CreateTreeView()
		 {
			treeView = new TreeView ();
			treeView.Margin = new Margin (0);

         treeView.Header.Color = System.Drawing.Color.Black;
         treeView.Title = "Suivi conso BT";
         // The WaitItem stays the only item until PopulateUsage clears the list.
         treeView.Items.Add(new WaitItem());
         this.Controls.Add (treeView);
		 }
		
		 private void OnPageLoading (Object sender, PageEventArgs e)
		{
		}

		private void OnPageLoaded (Object sender, PageEventArgs e)
		{
			CleanupPreviousPage(e);
		}
		
		private void CleanupPreviousPage(PageEventArgs e)
		{
		}

		//Window is shown, start loading data
		protected override void OnShown ()
		{
			base.OnShown ();
			shown = true;
			// PopulateUsage runs inline, so OnShown returns only after downloading, parsing and
			// filling the tree have finished or failed.
			PopulateUsage ();
		}

      private Boolean shown = false;

      public void OnScreenLoaded(Object sender, EventArgs e)
      {
         // Forces a relayout once the screen has finished loading, then unsubscribes so this
         // happens a single time.
         this.Invalidate(InvalidationFlag.Layout);
         Screen.Loaded -= OnScreenLoaded;
          
         shown = true;
      }
		
		private void GoBackToNode()
		{
         // Restores the black header set in CreateTreeView before returning to the saved page.
         treeView.Header.Color = System.Drawing.Color.Black;
			treeView.Header.PreLoad ();

			//Navigate to menu
         treeView.Page = lastPage;
		}

		public void Refresh()
		{
		}


		internal void FocusTreeview()
		{
			treeView.Focus ();
		}

		protected override void OnShowKeyboardChanged (bool value)
		{
			base.OnShowKeyboardChanged (value);

		}
		
		
	
        //Displays a general error in a dialog. Only use for fatal errors.
		public void ErrorBox(String title, String message)
		{
			// Modal error dialog; its OK result makes the tree view go back one page, and any other
			// result leaves the page as it is.
			ErrorDialog ed = new ErrorDialog(title, message);
			ed.ShowModal (Bridezo.UI.TransitionMask.Fade | Bridezo.UI.TransitionMask.SlideRight,
				delegate(Object s, DialogEventArgs e) 
				{
					if(e.Result == DialogResult.OK)
					{
						treeView.GoBack ();
					}
				});
		}


        /// <summary>
        /// The window's own visuals consist only of the background gradient from the constructor.
        /// </summary>
        public override IEnumerable<Visual> Visuals
        {
            get
            {
                // Rendu du background  
                yield return background;
           }
        }
		  
	     private void GetHtml()
	     {
                          // Any failure in the request, the read or the file write is caught here.
                          // The error box is shown and PopulateUsage then continues with
                          // whatever raw file is left: an earlier run's, or this one's as far as it
                          // was read. If there is none, FormatOneFile throws and PopulateUsage
                          // shows its own error box.
                          HttpWebResponse webResponse = null;
                          StreamWriter sw = null;
                          try 
							{
								//--Creation of an instance of StringBuilder to read all of the HTML to it--
								StringBuilder sb = new StringBuilder();

								//--Create an instance of the URI class to hold the URL that we want to display--
								Uri uri = new Uri(_url);

								//--Create an instance of the HTTPWebRequest class to access and open the URL--
								HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(uri);

								//--Create an instance of the HttpWebResponse class to display the information of the opened URL--
								webResponse = (HttpWebResponse)webRequest.GetResponse();

								//--Create an instance of a Stream class, and initialize it with the webResponse
								Stream resStream;
								// Read in 4096-byte chunks until Read returns 0. Each chunk is
								// decoded as ASCII, so bytes above 127 do not come through as
								// their original characters. Each chunk is then written to _path +
								// _fileName, which is overwritten rather than appended to on each
								// run.
								resStream = webResponse.GetResponseStream();

								//--Create a byte[] to hold what is recieved in the stream--
								//-- the size can be played with for performance--
								Byte[] sBuffer = new Byte[4096];

								//--Declare an int so that we can get the number of bytes recieved from the stream--
								int count = 0;

								//--Declare a String to hold the characters read from the stream--
								String strRead = null;

								//--Write the received data to the file--
								sw = new StreamWriter(_path + _fileName);

								//--Read the data from the stream--
								do
								{
									//--Read from the stream--
									count = resStream.Read(sBuffer, 0, sBuffer.Length);

									//--Check the number of bytes read if we read a char from the stream--
									if (count != 0)
									{
										//--Store the returned data from the stream in a String--
										strRead = System.Text.Encoding.ASCII.GetString(sBuffer, 0, count); 

										//--Output the recieved data to the streamWriter--
										sw.Write(strRead);
										
										//--Append the data that the streamReader recieved from the stream--
										sb.Append(strRead);
										
									} //end of if chars were read from the stream
									
								}   //end of DO
								
								while (count > 0);

							} //end of TRY

							catch (Exception)
							{
										ErrorBox("Error receiving datas","Displayed informations will not be up to date");
										return;
							}
							finally
							{
								//--Close the file and the response, whether or not the read got through--
								if (sw != null) sw.Close();
								if (webResponse != null) webResponse.Close();
							}
		  }
		  
		   /// <summary>
		   /// Copies infile to outfile under _path one line at a time. Each run of whitespace is
		   /// collapsed to one space, and lines that end up empty or one character long are
		   /// dropped; a line of only tabs, for example, becomes a single space and is dropped. The
		   /// positions ReadFile counts refer to this cleaned output.
		   /// </summary>
		   private void FormatOneFile(string infile, string outfile)
        {
            StreamReader Reader = null;
            StreamWriter Writer = null;

            try
            {
                //Open a Reader for the input file and a Writer
                //for the output file
                Reader = new StreamReader(_path + infile);
                // Opened in append mode, so outfile must not already exist; DeleteFiles removes it
                // at the end of every PopulateUsage run.
                Writer = new StreamWriter(_path + outfile, true);

                //Read the file line by line
                string line = null;
                while((line = Reader.ReadLine()) != null)
                {
                    line = ConvertWhitespacesToSingleSpaces(line);		//	On remplace les espaces multiples par un seul espace
                    //If the line is empty, skip it; otherwise,
                    //print the line to the output file
                    if (line.Equals(string.Empty) || line.Length == 1) continue;
                    Writer.WriteLine(line);
						  
                }
            }

            finally
            {
                //Close up
                if (Reader != null) Reader.Close();
                // Both files are closed even when reading or writing throws, and the exception
                // still propagates to PopulateUsage.
                if (Writer != null) Writer.Close();
            }
        }
		  
		  	  /// <summary>
		  	  /// Replaces each run of whitespace characters, tabs included, with one space. Leading
		  	  /// and trailing runs shrink to one space instead of vanishing, so "\t  12  " becomes
		  	  /// " 12 ".
		  	  /// </summary>
		  	  public string ConvertWhitespacesToSingleSpaces(string value)
		  	  {
		  	  		//	replaces all  whitespace  with a single space
					return Regex.Replace(value, @"\s+", " ");
		  	  }
	  
		    /// <summary>
		    /// Picks values out of fixed line positions of the cleaned file, counting from 1, so it
		    /// relies on the page keeping its layout. Items are only stored in fields here;
		    /// insertItems adds them to the tree afterwards.
		    /// </summary>
		    private void ReadFile(string filename)
        {
            treeView.BeginInit();
            StreamReader re = null;
            try
            {
                // Removes the WaitItem or earlier results before the new values are read.
                treeView.Items.Clear();
                int linenbr = 0;

                // A missing cleaned file shows the error box and leaves every item field as it was.
                if (!File.Exists(filename))           
                {
                    ErrorBox("Error receiving datas","Displayed informations will not be up to date");
                   return;
                }
                else
                {               
                    re = File.OpenText(filename);

                    svch = new SuiviConsoHeader();
                    svch.Img = "ie-icon.png";


                    string input = null;
                    while ((input = re.ReadLine()) != null)
                    {
     						 linenbr++;
     						 // Lines without a matching case are skipped. Order matters here: case 27
     						 // indexes the list created at case 23, and case 62 uses the object
     						 // created at case 49.
     						 switch (linenbr)
    						 {
                                    // Ligne où figure la date de la conso
    						     case 16 : 
                                        // Takes the third and the fifth space-separated tokens, the
                                        // latter cut at its first '*'. An indented line keeps one
                                        // leading space after cleaning, so its first token is empty.
                                        string[] arrval = input.Split(' ');
                                     svch.Date = "Mon compte au " + arrval[2] + " à " + arrval[4].Split('*')[0];
    							     break;         
							
    								// Ligne où figure le numero de telephone
							     
                                     case 23: forfait = new List<Forfait>();
                                              // The whole line becomes the main plan's consumed value;
                                              // Total and Description are added by GetForfait at case
                                              // 27.
                                              forfait.Add(new Forfait { Current = input, Type = "voice", Img = "phone.png" });
                                              break;
                                
                                     case 27 : GetForfait(input);                                 
    							    break;
							
                                        // Ligne nous informant du nombre de sms
    								 case 36 : 
                                              sms = new NormalItem();
                                              sms.Img = "sms.png";
                                              sms.Txt = input;
                                              break;
                                        // Ligne nous donnant la conso internet
    								 case 49 : 
                                              consoInternet = new Forfait { Current = input , Type = "internet", Img = "globe.png"};
                                        break;
                                        // Ligne nous donnant le forfait total internet
    								case 62 : consoInternet.Total = input;							
                                        break;

                                    //    Ligne nous donnant le forfait Hors forfait
    								case 74 : 
                                              horsForfait = new NormalItem();
                                              horsForfait.Img = "hf.png";
                                              // Second space-separated token followed by a euro sign.
                                              horsForfait.Txt = input.Split(' ')[1] + " €";
                                        break;
                                    
                                case 81 : 
    									      // Fourth space-separated token of the line.
    									      svch.Facture = "Prochaine facture : " + input.Split(' ')[3];
    							    break;

                            }
                    }
                }
            }
            finally
            {
                // The cleaned file is closed and the tree view initialised even when a line
                // has fewer tokens than its case reads.
                if (re != null) re.Close();
                treeView.EndInit();
            }
        }//end of ReadFile

        /// <summary>
        /// Adds the parsed items in a fixed order: header, plan and options, texts, data, extra
        /// charges and rollover. Each item's Display is called just before it is added, and a null
        /// field is skipped.
        /// </summary>
        private void insertItems()
         {
             if (svch != null)
             {
                 svch.Display();
                 treeView.Items.Add(svch);
             }

             if (forfait != null)
             {
                 foreach (Forfait p in forfait)
                 {
                     p.Display();
                     treeView.Items.Add(p);
                 }
             }           
		
             if (sms != null)
             {
                 sms.Display();
                 treeView.Items.Add (sms);
             }	
		
             if (consoInternet != null)
             {
                 consoInternet.Display();
                 treeView.Items.Add(consoInternet);
             }

                if (horsForfait != null)
                {
                    horsForfait.Display();
                    treeView.Items.Add(horsForfait);
                }
          
            if (report != null)
            {  
                report.Display();
                treeView.Items.Add (report);
            }      
        }

        private void GetForfait(string line)
        {
            // Splits the line into table cells at each "</td>". Cells containing "orfait" are
            // handled as plans; other cells containing "report" are handled as rollover.
            string[] arrayforfait = Regex.Split(line, "</td>");
            int i = 0;
            int j = 0;
            foreach (string s in arrayforfait)
            {
                i++;
                if (s.IndexOf("orfait") != -1)
                {
                    // The first "orfait" cell completes forfait[0]; every later one appends a new
                    // option entry.
                    if (j == 0)
                    {
                        // For a cell "..orfaitA de B", splitting at "orfait" gives ["..", "A de
                        // B"], and splitting the second part at " de " gives ["A", "B"]. Total is
                        // therefore "B" and Description "A B".
                        string[] str1 = Regex.Split(s, "orfait");
                        string[] str2 = Regex.Split(str1[1], " de ");

                        forfait[0].Total = str2[1];
                        forfait[0].Description = str2[0] + " " + str2[1];

                    }
                    else
                    {
                        string last = s.Split(' ')[3];

                        string[] str1 = Regex.Split(s, "orfait");
                        string[] str2 = Regex.Split(str1[1], " de ");

                        Forfait newforfait = new Forfait();
                        newforfait.Img = "options.png";
                        newforfait.Description = str2[0] + " " + str2[1];
                        // The option's consumed value is the fourth space-separated token of the
                        // cell.
                        newforfait.Current = s.Split(' ')[3];
                        newforfait.Total = str2[1];
                        newforfait.Type = "voice";
                            forfait.Add(newforfait);
                    }
                    j++;
                }
                
                else if(s.IndexOf("report") != -1)
                {
                    //report
                    report = new NormalItem { Img = "report.png" };
                    // "pas de report" is shown as no rollover; otherwise the last space-separated
                    // token of the cell is shown.
                    if(s.IndexOf("pas de report") != -1)
							report.Txt = "Aucun report";
							else
							{
								 string[] val = s.Split(' ');
								 report.Txt = val[val.Length - 1];
							}

                }
            }
        }

        /// <summary>
        /// Removes only the cleaned copy, which FormatOneFile appends to; the raw download stays
        /// and is overwritten by the next successful GetHtml.
        /// </summary>
        private void DeleteFiles()
        {
            //On supprime le html nettoyé
            if (File.Exists(_path + "f_" + _fileName))
            {
                File.Delete(_path + "f_" + _fileName);
            }
        }
        
        
      /// <summary>
      /// Clears the tree, then downloads, cleans, parses and inserts in that order. An exception
      /// from cleaning or parsing shows an error box, and the cleaned file is deleted whether or
      /// not the steps succeed.
      /// </summary>
      private void PopulateUsage ()
		{
          treeView.BeginInit ();
          treeView.Items.Clear ();
          treeView.EndInit ();

			try 
			{			
							GetHtml();      // On récupere le html
							FormatOneFile(_fileName,"f_" + _fileName);	//	On fait le nettoyage avec StreamWriter

								//Lecture du fichier final
                            ReadFile(_path + "f_" + _fileName);
                            insertItems();
                        
			}//end of TRY

			catch (Exception)
			{
				ErrorBox("Error receiving datas", "Displayed informations will not be up to date");
			}
			finally
			{
				DeleteFiles();
			}//end kill all conformed files
            
          
		}//end of PopulateUsage

    }
}
