/*
 * Holds the shared styles that the app's pages and controls use: gradient backgrounds, label
 * styles and item styles. Each is a static readonly instance built once when the class is first
 * used. Every control that takes one shares the same object, so changing a property on it affects
 * them all. Gradient stops are placed by position between the shape's Start and End, and that
 * range differs from style to style.
 */
using Bridezo;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Images;
using Bridezo.UI;
using Bridezo.Windows;
using Bridezo.Windows.Styles;
using Passwords.Utils;

namespace Passwords
{
  public static class StylePool
  {
    public readonly static StyleDictionary Metro = new MetroStyles();
    /// <summary>
    /// Stops at 0, 1 and 2 on a range of 0 to 2 put the middle colour at the centre and the same
    /// colour at both ends.
    /// </summary>
    public readonly static Style Window = new Style()
    {
      Background = new GradientStopShape()
      {
        Start = 0,
        End = 2,
        GradientStops = new GradientStop[]{
          new GradientStop(0, 255, 0, 0, 0),
          new GradientStop(1, 255, 0, 0, 100),
          new GradientStop(2, 255, 0, 0, 0)
        }
      }
    };
    /// <summary>
    /// Uses the same layout as Window: brown at the centre, fading to black at both ends.
    /// </summary>
    public readonly static Style BrownGradient = new Style()
    {
      Background = new GradientStopShape()
      {
        Start = 0,
        End = 2,
        GradientStops = new GradientStop[]{
          new GradientStop(0, PhoneColors.Black),
          new GradientStop(1, PhoneColors.Brown),
          new GradientStop(2, PhoneColors.Black)
        }
      }
    };
    /// <summary>
    /// A one-way fade, from black at Start to red at End.
    /// </summary>
    public readonly static Style RedGradient = new Style()
    {
      Background = new GradientStopShape()
      {
        Start = 0,
        End = 1,
        GradientStops = new GradientStop[]{
          new GradientStop(0, PhoneColors.Black),
          new GradientStop(1, PhoneColors.Red),
        }
      }
    };
    /// <summary>
    /// Positions run on a scale of 0 to 800; the colour changes at 400 and at 720, so the last
    /// tenth, from 720 to 800, is a short final band.
    /// </summary>
    public readonly static Style DarkEditWindow = new Style()
    {
      Background = new GradientStopShape()
      {
        Start = 0,
        End =800,
        GradientStops = new GradientStop[]{
          new GradientStop(0, PhoneColors.MediumDark),
          new GradientStop(400, PhoneColors.Black),
          new GradientStop(720, PhoneColors.Dark),
          new GradientStop(800, 255,0,0,0)
        }
      }
    };
    public readonly static Style EditWindow = new Style()
    {
      Background = new GradientStopShape()
      {
        Start = 0,
        End =800,
        GradientStops = new GradientStop[]{
          new GradientStop(0, 255,0,0,0),
          new GradientStop(400, PhoneColors.MediumDark),
          new GradientStop(720, 255,0,0,0),
          new GradientStop(800, 255,0,0,0)
        }
      }
    };
    /// <summary>
    /// Unlike the others, this one sets a vertical Orientation and leaves Start at its default.
    /// </summary>
    public readonly static Style ContactWindow = new Style()
    {
      Background = new GradientStopShape()
      {
        Orientation = Orientation.Vertical,
        End = 2,
        GradientStops = new GradientStop[]{
          new GradientStop(0, 255, 0, 0, 0),
          new GradientStop(1, 255, 0, 0, 100),
          new GradientStop(2, 255, 0, 0, 0)
        }
      }
    };

    /// <summary>
    /// Stops 2 and 3 carry the same values, so the last third of the range is one flat colour.
    /// </summary>
    public readonly static Style Login = new Style()
    {
      Background = new GradientStopShape()
      {
        GradientStops = new GradientStop[]{
          new GradientStop(0, 255, 0, 0, 0),
          new GradientStop(1, PhoneColors.Lime),
          new GradientStop(2, 255, 0, 0, 0),
          new GradientStop(3, 255, 0, 0, 0)
        },
        Start = 0,
        End = 3,
      },
    };

    /// <summary>
    /// Zero margins let these debug labels use the whole area they are given.
    /// </summary>
    public readonly static LabelStyle SmallDebugLabel = new LabelStyle()
    {
      TextColor = Bridezo.Windows.PhoneColors.Accent,
      FontScale = 0.8f,
      LineAlignment = Alignment.Near,
      Alignment = Alignment.Center,
      Margin = Margin.Zero,
    };

    public readonly static LabelStyle LargeDebugLabel = new LabelStyle()
    {
      Font = FontCache.BigRegularFont,
      LineAlignment = Alignment.Center,
      Alignment = Alignment.Center,
      Margin = Margin.Zero,
    };

    public readonly static Style DarkSelectionItem = new TextItemStyle()
    {
      TextColor = PhoneColors.Medium,
      StateManager = ItemStateManagers.ItemManagerWhiteSelection
    };

    public readonly static Style TitleLabel = new LabelStyle()
    {
      Font = FontCache.BigRegularFont,
      FontScale = 1.5f,
      Alignment = Alignment.Near
    };

    public readonly static Style TextItemStyle = new TextItemStyle()
    {
      Font = FontCache.BigRegularFont,
    };

    public readonly static Style PickerItemStyle = new TextItemStyle()
    {
      Font = FontCache.BigRegularFont,
      Background = PhoneColors.Medium,
      Color = PhoneColors.Dark,
      Margin = new Margin(10,5,10,5),
    };

    /// <summary>
    /// Opacity 255 is the fully opaque end of the 0 to 255 range that SearchPicker animates; this
    /// style carries its own VisualStateManager built with no states.
    /// </summary>
    public readonly static Style LabelIndexPickerStyle = new Style()
    {
      StateManager = new VisualStateManager(),
      TextColor = PhoneColors.White,
      Opacity = 255
    };
  }
}
