/*
 * Paints a vertical three-colour gradient from two stacked gradient shapes. The upper half fades
 * from TopColor into GradientColor, and the lower half fades from GradientColor into BottomColor,
 * so the two halves meet on the shared middle colour. Each setter requests an appearance
 * invalidation only when the value actually changes. By default the colours run black, dark blue,
 * black.
 */
using System.Collections.Generic;
using System.Drawing;

using Bridezo;
using Bridezo.Controls;
using Bridezo.OpenGL;
  using Bridezo.Shapes;

namespace Testing
{
  public class GradientControl : Grid
  {
    #region Private Members
                  GradientShape top;
               GradientShape bottom;
    #endregion
    
    #region Constructors
    
    public GradientControl()
    {
      top = new GradientShape() { Orientation = ColorOrientation.Vertical, StartColor = System.Drawing.Color.Black, EndColor = System.Drawing.Color.DarkBlue };
      bottom = new GradientShape() { Orientation = ColorOrientation.Vertical, EndColor = System.Drawing.Color.Black, StartColor = System.Drawing.Color.DarkBlue };
      Shapes.AddLast(top);
      Shapes.AddLast(bottom);
      Margin = Margin.Zero;
    }
    
    public GradientControl(Color color)
    : this()
    {
      // Chains to the default constructor first, so both shapes exist before the middle colour is
      // written into them.
      GradientColor = color;
    }
    #endregion
    
    #region Public Properties
    public Color TopColor
    {
      get { return top.StartColor; }
      set
      {
        if (TopColor != value)
        {
          top.StartColor = value;
          Invalidate(InvalidationFlag.Appearance);
        }
      }
    }
    public Color BottomColor
    {
      get { return bottom.EndColor; }
      set
      {
        if (BottomColor != value)
        {
          bottom.EndColor = value;
          
          Invalidate(InvalidationFlag.Appearance);
        }
      }
    }
    
    public Color GradientColor
    {
      get { return top.EndColor; }
      set
      {
        if (GradientColor != value)
        {
          // The middle colour is stored in both shapes to keep the seam continuous, and the getter
          // reads only the top shape's copy.
          top.EndColor = value;
          bottom.StartColor = value;
          Invalidate(InvalidationFlag.Appearance);
        }
      }
    }
    #endregion
    
    #region Protected Methods
    protected override void OnLayout()
    {
      if(CheckFlag(InvalidationFlag.Layout))
      {
        int halfHeight = Height / 2;
        top.Bounds = new Rectangle(0, 0, Width, halfHeight);
        // The lower half takes whatever height the upper half leaves, so an odd pixel is not lost.
        // For example, Height 101 gives halfHeight 50, with the top at 0 and height 50 and the
        // bottom at 50 and height 51.
        bottom.Bounds = new Rectangle(0, halfHeight, Width, Height - halfHeight);
      }
      base.OnLayout ();
    }
    #endregion
    
  }
}
