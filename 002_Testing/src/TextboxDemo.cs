/*
 * Demo page with a black scroll panel holding an auto-height multiline text box between two
 * single-line boxes, under a gold centred header. The bottom box is kept 16 pixels below the
 * multiline box, and the panel's virtual height is refreshed whenever that box resizes or moves,
 * so scrolling covers all the content. Toolbar menu entries replace the multiline text with sample
 * prose, one line or numbered lines, or hide the page. The page opens with instructions for
 * selecting, dragging and scrolling text.
 */
using System.Text;
using System.Drawing;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.UI;
using System;

namespace Testing
{
	public class TextboxDemo:DemoWindowBase
	{
		/// <summary>
		/// Several paragraphs of sample text, loaded by the first menu entry to exercise scrolling
		/// and wrapping.
		/// </summary>
		public const string lorem="Lorem ipsum dolor sit amet, consectetur adipiscing elit. Mauris pulvinar venenatis quam, vitae tristique purus ultricies sed. Donec lorem dui, iaculis sed consectetur ac, malesuada in tortor. Donec ac ultricies metus. Pellentesque volutpat consectetur pellentesque. Sed pharetra magna in risus hendrerit vitae congue felis tristique. Nullam vel dui arcu, in placerat magna. Pellentesque in massa pharetra nulla facilisis sodales. Aliquam erat volutpat. Suspendisse eget est mi, ac ultricies lorem. Vivamus ut dolor tellus. Pellentesque ac posuere purus. \n\n Etiam risus leo, posuere a pretium eget, consectetur ac felis. Nam et tellus enim. Nullam consectetur, diam ut malesuada tempus, tortor lacus pulvinar ligula, quis molestie quam sem vel mi. Morbi rutrum magna at libero rutrum nec posuere mauris cursus. Duis imperdiet lacinia sem. Vivamus tempus mauris non quam commodo ut hendrerit nunc interdum. Suspendisse turpis nibh, tincidunt et vulputate non, fermentum nec arcu. Cum sociis natoque penatibus et magnis dis parturient montes, nascetur ridiculus mus. Mauris imperdiet ipsum magna, non bibendum lacus. Fusce vitae sem leo, non faucibus purus. In sagittis massa in turpis sollicitudin sollicitudin. Praesent commodo augue nibh. Ut in magna in massa dignissim bibendum nec molestie quam.\n\nMorbi a mauris risus. Sed facilisis ligula urna, at tempor mauris. Pellentesque habitant morbi tristique senectus et netus et malesuada fames ac turpis egestas. Donec et massa in tellus pellentesque tincidunt. Integer tortor turpis, dignissim non porttitor et, accumsan vel purus. Maecenas pulvinar convallis semper. Vestibulum malesuada augue nec risus dapibus eget sodales velit fringilla. Pellentesque vel nibh feugiat massa sagittis aliquam in a tellus. Sed vitae sem ante. Nam ornare dictum elit at mattis. Aliquam quis ante mi. In at purus eu ligula commodo mollis. Suspendisse sed dui magna. Nunc aliquet sagittis lacus, at luctus mauris commodo non. Mauris consequat auctor dui id mollis. Vestibulum ante ipsum primis in faucibus orci luctus et ultrices posuere cubilia Curae;\n\nEnd of text.\n";
		/// <summary>
		/// Starting text of the multiline box, set as the constructor's last step.
		/// </summary>
		public const string copyPaste="Touch and Hold textbox to set the cursor and open tooltip to select.\nChoose select to select the word unter the cursor.\nModify the selected text by dragging one of it's anchor:\nTouch close to one anchor (round marker) and then drag to the desired location, Touch outside an anchor and drag to scroll the content.\n\nTap to unselect.\n\n\nDragging the cursor:\nTouch close to the cursor and drag to the desired position.\n\n";
		/// <summary>
		/// Every text box takes this right margin, which keeps a strip beside it free for the
		/// panel's scrollbar.
		/// </summary>
		private const int scrollbarWidth=14;
		
		/// <summary>
		/// Refers to the multiline box, so later steps can set its text.
		/// </summary>
		private TextBox textBox;
		
		public TextboxDemo()
		{
			SetTransition(320,TransitionMask.Fade|TransitionMask.Up,450,TransitionMask.Fade|TransitionMask.Zoom);
			ScrollPanel panel=new ScrollPanel();
			// The 64 here matches the header label's height.
			panel.Margin=new Margin(8,64,0,8);
			panel.Background=Color.Black;
			
			
			TextBox singleLineTextBox=new TextBox{Margin=new Margin(0,2,scrollbarWidth,null),Height=64,Text="Single Line"};
			// The Y value of 320 is only a starting point, because the handlers below move this
			// box once the multiline box changes.
			TextBox singleLineTextBox2=new TextBox{Margin=new Margin(0,null,scrollbarWidth,null),Y=320,Height=64,Text="Bottom Line"};
			TextBox mlTextBox=new TextBox{AcceptReturn=true,AutoHeight=true,Margin=new Margin(0,80,scrollbarWidth,null)};

			textBox=mlTextBox;
			// Example: if the multiline box now ends at 500, the bottom box moves to Y=516, and
			// the panel recomputes how far it can scroll.
			mlTextBox.SizeChanged+=(s,e)=>{singleLineTextBox2.Y=mlTextBox.Bottom+16;panel.InvalidateVirtualHeight();};
			// Moving the box changes its Bottom without resizing it, so this handler repeats the
			// same steps.
			mlTextBox.LocationChanged+=(s,e)=>{singleLineTextBox2.Y=mlTextBox.Bottom+16;panel.InvalidateVirtualHeight();};
			Toolbar tb=Toolbar as Toolbar;
			// Uses the toolbar built by the base class and shows its menu button so the entries
			// below can be reached.
			tb.IsMenuButtonVisible=true;
			
			tb.MenuItems.Add(new MenuItem{Text="Lorem Ipsum"});
			tb.MenuItems.Add(new MenuItem{Text="Single Line"});
			tb.MenuItems.Add(new MenuItem{Text="Line Numbers 1..200"});
			tb.MenuItems.Add(new MenuItem{Text="Line Numbers 1..10"});
			tb.MenuItems.Add(new MenuItem{Text="Exit"});
			
			// Handlers are attached by index, so their order must match the Add calls above.
			tb.MenuItems[0].Tap+=(s,e)=>mlTextBox.Text=lorem;
			tb.MenuItems[1].Tap+=(s,e)=>mlTextBox.Text="Single Line";
			// Produces "1\n2\n…200\n": each number is followed by a newline, so the text ends with
			// an empty final line, long enough to force scrolling.
			tb.MenuItems[2].Tap+=(s,e)=>{var sb=new StringBuilder();for (int i=1;i<=200;i++){sb.Append(i);sb.Append('\n');}mlTextBox.Text=sb.ToString();};
			tb.MenuItems[3].Tap+=(s,e)=>{var sb=new StringBuilder();for (int i=1;i<=10;i++){sb.Append(i);sb.Append('\n');}mlTextBox.Text=sb.ToString();};
			
			tb.MenuItems[4].Tap+=(s,e)=>Hide();
			tb.MenuItems[4].Tap+=(s,e)=>Hide();

			Label header=new Label{Text="Multiline Textbox",Alignment=Alignment.Center,Height=64,LineAlignment=Alignment.Center,Font=MainPage.boldFont,TextColor=Color.Gold};
			// Spans the full screen width across the top 64 pixels, outside the scroll panel.
			header.Bounds=new Rectangle(0,0,Screen.Width,64);
			Controls.Add(header);
			this.textBox=mlTextBox;

			// All three boxes live inside the panel, so they scroll together.
			panel.Controls.Add(new Control[]{singleLineTextBox,mlTextBox,singleLineTextBox2});
			Controls.Add(panel);
			Color=Color.Black;
			
			// This is assigned after the handlers are attached, so a resize caused by AutoHeight
			// reaches them and places the bottom box.
			textBox.Text=copyPaste;
		}
		
		protected override void OnInitialized ()
		{
			base.OnInitialized ();
		}
	}
}
