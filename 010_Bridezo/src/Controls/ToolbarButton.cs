using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    /// <summary>
    /// A round button of the toolbar, with an image, that raises its command when tapped.
    /// </summary>
    public class ToolbarButton : Button
    {
        public ToolbarButton()
        {
            Size = new Size( ToolbarBase.ToolbarSize, ToolbarBase.ToolbarSize );
            ControlFlags &= ~ControlFlags.StretchHorizontal;
            IsFocusable = false;
        }

        public ToolbarButton( Texture content, ICommand command )
            : this()
        {
            Content = content;
            Command = command;
        }

        protected override Shape CreateDefaultBackground()
        {
            return null;
        }
    }
}
