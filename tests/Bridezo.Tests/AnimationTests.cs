/*
 * Checks eases, colour arrays, shape layout and a control's transform chain by calling each one
 * directly, with no screen shown. Every test builds its own objects, so no test shares state with
 * another.
 */
using System;
using System.Drawing;
using Bridezo.Animations;
using Bridezo.Controls;
using Bridezo.OpenGL.Native;
using Bridezo.Shapes;
using Bridezo.Utils;
using Xunit;

namespace Bridezo.Tests
{
    public class AnimationTests
    {
        [Fact]
        public void CircleEaseAndItsModes()
        {
            // The expected values match 1 − √(1 − t²). At 0.25 that is 1 − √0.9375 ≈ 0.032. Out
            // mirrors it to 0.968 at 0.75, and InOut at 0.125 gives half of In at 0.25.
            Assert.Equal( 0.032f, CircleEase.In.Ease( 0.25f ), 3 );
            Assert.Equal( 0.968f, CircleEase.Out.Ease( 0.75f ), 3 );
            Assert.Equal( 0.016f, CircleEase.InOut.Ease( 0.125f ), 3 );
            Assert.Equal( 1f, CircleEase.InOut.Ease( 1f ), 3 );
        }

        [Fact]
        public void KeyFrameEaseRunsEachFrameInItsShareOfTheTime()
        {
            var linear = new PowerEase { Power = 1 };
            // Portions 1 and 3 split the time 1:3, so the first frame owns 0 to 0.25 and the
            // second 0.25 to 1. Each frame eases from 0 to 1 within its own share.
            var ease = new KeyFrameEase( new KeyFrame { Portions = 1, Ease = linear }, new KeyFrame { Portions = 3, Ease = PowerEase.Out } );
            Assert.Equal( 0.5f, ease.Ease( 0.125f ), 3 );
            Assert.Equal( 1f, ease.Ease( 0.25f ), 3 );
            Assert.Equal( 0f, ease.Ease( 0.26f ), 1 );
            // 0.625 is (0.625 − 0.25) / 0.75 = 0.5 of the way into the second frame, and 1 − (1 −
            // 0.5)² = 0.75 for PowerEase.Out.
            Assert.Equal( 0.75f, ease.Ease( 0.625f ), 3 );
            Assert.Equal( 1f, ease.Ease( 1f ), 3 );
        }

        [Fact]
        public void ColorArraysShadeInGlByteOrder()
        {
            Color[] plastic = ColorUtil.CreatePlasticColors( Color.FromArgb( 200, 100, 50 ) );
            int[] quads = ColorArrays.Create4QuadArray( Color.FromArgb( 200, 100, 50 ), 255, RenderStyle.Plastic );
            // quads[0] takes the first plastic shade and quads[15] the fourth, each as a GlColor
            // built from alpha, then R, G and B.
            Assert.Equal( new GlColor( 255, plastic[ 0 ].R, plastic[ 0 ].G, plastic[ 0 ].B ).Value, quads[ 0 ] );
            Assert.Equal( quads[ 2 ], quads[ 6 ] );
            Assert.Equal( new GlColor( 255, plastic[ 3 ].R, plastic[ 3 ].G, plastic[ 3 ].B ).Value, quads[ 15 ] );
            Assert.Throws<NotSupportedException>( () => ColorArrays.GetColors( RenderStyle.Edged, Color.Red ) );

            int[] rows = ColorArrays.Create6QuadArray( Color.Gray, 128, null, 100 );
            Color[] chrome = ColorUtil.CreateChromeColors( Color.Gray );
            // With null as the third argument, the expected colour comes from the chrome shades:
            // rows[4] blends the first two at 128, then swaps B and R at alpha 128.
            Assert.Equal( ColorUtil.AlphaSwapBRColor( ColorUtil.InterpolateColor( chrome[ 0 ], chrome[ 1 ], 128 ), 128 ).ToArgb(), rows[ 4 ] );
        }

        [Fact]
        public void PickerShapeColorsBothEdgesAlike()
        {
            var shape = new PickerShape( Color.Red );
            GradientStop[] stops = shape.GradientStops;
            // The six stops mirror each other around the middle, and stop 2 is white.
            Assert.Equal( stops[ 0 ].Color.Value, stops[ 5 ].Color.Value );
            Assert.Equal( stops[ 1 ].Color.Value, stops[ 4 ].Color.Value );
            Assert.Equal( ( (GlColor)Color.White ).Value, stops[ 2 ].Color.Value );
            Assert.NotEqual( stops[ 0 ].Color.Value, stops[ 1 ].Color.Value );
        }

        [Fact]
        public void BubbleTilesFillTheShapeWhereverItStands()
        {
            var shape = new BubbleShape { TileCount = 3, ArrowPlacement = Placement.Hide, Bounds = new Rectangle( 50, 10, 300, 80 ) };
            // Tiles start from Bounds.X, not 0. Tile 0 runs from 50 and is 101 wide, one more than
            // an even third of 300, and tile 2 ends at the right edge, 350.
            Assert.Equal( new Rectangle( 50, 10, 101, 80 ), shape.GetTileRect( 0 ) );
            Assert.Equal( new Rectangle( 250, 10, 100, 80 ), shape.GetTileRect( 2 ) );
        }

        [Fact]
        public void ProjectionJoinsTheControlsTransformation()
        {
            var control = new Control();
            var own = new RotateTransform();
            control.Transformation = own;
            // Reading Projection chains its Scale, Rotate and Translate after the control's own
            // transformation, which stays at the head of the Next chain.
            Projection projection = control.Projection;
            Assert.Same( own, control.Transformation );
            Assert.Same( projection.Scale, own.Next );
            Assert.Same( projection.Rotate, own.Next.Next );
            Assert.Same( projection.Translate, own.Next.Next.Next );
        }
    }
}
