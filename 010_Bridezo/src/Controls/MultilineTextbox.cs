/*
 * A multi-line text box that word-wraps its Text to the inner width and draws each wrapped line as
 * its own single-line string shape. The list of wrapped lines drives everything. A text change
 * rebuilds it, then the label pool, then the height when AutoHeight is on. A width change rebuilds
 * it, recomputes the height and reapplies the selection. Positions map between a character index
 * in Text, a (column, line) Point and pixels, treating the lines as consecutive slices of Text.
 * OnLayout rebuilds the drawn shapes from the background, selection rectangles, cursor and visible
 * labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Bridezo.Animations;
using Bridezo.Drawing;
using Bridezo.Extensions;
using Bridezo.Images;
using Bridezo.Input;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows;
namespace Bridezo.Controls {
    public class MultilineTextbox : TextboxBase {
        private Bridezo.Controls.Margin clientMargin = new Bridezo.Controls.Margin(8, 4, 8, 4);

        private static PowerEase accelerationEase = new PowerEase { Mode = EasingMode.EaseOut, Power = 4 };

        private const int EnsureScrollDuration = 320;

        /// <summary>
        /// MinLines stays at 1 or more. MaxLines 0 means no upper limit, which CalculateHeight
        /// turns into int.MaxValue.
        /// </summary>
        private int minLines = 1;
        private int maxLines = 0;

        private bool autoHeight = false;

        private Point touchPoint;
        private Alignment alignment = Alignment.Near;
        /// <summary>
        /// Wrapped lines of Text, null until CalculateLines first runs. TotalHeight and LineCount
        /// treat null as no lines.
        /// </summary>
        private IList<string> lines;

        /// <summary>
        /// Pool of single-line labels reused across layouts. CreateLabels keeps it one longer than
        /// the line count, and this control disposes them.
        /// </summary>
        private List<Bridezo.Shapes.StringShape> labels = new List<StringShape>();
        private List<Bridezo.Shapes.Shape> shapes = new List<Bridezo.Shapes.Shape>();

        /// <summary>
        /// One highlight rectangle per selected line, added top to bottom. GetFirstSelection's
        /// binary search relies on that order.
        /// </summary>
        private readonly List<Bridezo.Shapes.RectangleShape> selectedLines = new List<Bridezo.Shapes.RectangleShape>();

        public MultilineTextbox() {
            this.AcceptReturn = true;
            TextColor = Color.Black;

            this.ControlFlags |= ControlFlags.CanPan | ControlFlags.EnableLongPress;

            // Removed again in Dispose so the handler does not stay attached to the screen after
            // disposal.
            this.Screen.ViewChanged += OnScreenViewChanged;
        }
        
        protected override void Dispose(bool dispose) {
            if (this.Screen != null) {
                this.Screen.ViewChanged -= OnScreenViewChanged;
            }
            base.Dispose(dispose);

            // The labels and selection rectangles are created by this control, so it disposes them
            // after the base dispose.
            this.DisposeLabels();
            this.DisposeSelectedLines();
        }

        public Bridezo.OpenGL.Alignment Alignment {
            get { return this.alignment; }
            set {
                if (this.alignment != value) {
                    this.alignment = value;
                    Invalidate(InvalidationFlag.Appearance);
                }
            }
        }

        /// <summary>
        /// The selection anchor as a Point whose X is the column and Y the wrapped line index.
        /// UpKey and DownKey move from it.
        /// </summary>
        protected System.Drawing.Point Cursor {
            get {
                return GetCursorFromIndex(this.SelectionAnchor);
            }
        }

        public int MinLines {
            get { return this.minLines; }
            set {
                if (value < 1) {
                    value = 1;
                }
                if (value != this.minLines) {
                    this.minLines = value;
                    OnMinLinesChanged();
                }
            }
        }

        public int MaxLines {
            get { return this.maxLines; }
            set {
                if (value < 0) {
                    value = 0;
                }
                if (value != this.maxLines) {
                    this.maxLines = value;
                    OnMaxLinesChanged();
                }
            }
        }

        /// <summary>
        /// True when the wrapped text is taller than the box; padding is not counted.
        /// </summary>
        public bool CanScroll { get { return this.TotalHeight > this.Height; } }

        /// <summary>
        /// The space between the box's edges and its text.
        /// </summary>
        public Bridezo.Controls.Margin Padding {
            get { return this.clientMargin; }
            set {
                this.clientMargin = value;
                Invalidate(InvalidationFlag.Layout);
            }
        }

        public bool AutoHeight {
            get { return this.autoHeight; }
            set {
                if (this.autoHeight != value) {
                    this.autoHeight = value;
                    if (value) {
                        CalculateHeight();
                    }
                }
            }
        }

        /// <summary>
        /// Height of all wrapped lines, e.g. 3 lines at CharHeight 20 give 60. Padding is left out
        /// and null lines give 0.
        /// </summary>
        public int TotalHeight {
            get {
                int totH = this.lines != null ? this.lines.Count * Font.CharHeight : 0;
                if (totH <= 0) {
                    return 0;
                }
                return totH;
            }
        }

        public int LineCount { get { return this.lines == null ? 0 : this.lines.Count; } }

        /// <summary>
        /// Straight-line distance, e.g. 5 from (0,0) to (3,4).
        /// </summary>
        private double GetDistance(Point start, Point point) {
            int dx = start.X - point.X;
            int dy = start.Y - point.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public override void BringIntoView(bool animated) {
            this.EnsureCursorIsVisible(animated);
        }

        /// <summary>
        /// Only the event from this control's own window triggers a new layout.
        /// </summary>
        private void OnScreenViewChanged(object sender, EventArgs e) {
            if (sender == this.Window) {
                this.Invalidate(InvalidationFlag.Layout);
            }
        }

        /// <summary>
        /// The cursor bounds are local to this box, so they are offset by its position into the
        /// parent's coordinates. The parent is then asked to scroll them into view. Without a
        /// parent nothing happens.
        /// </summary>
        protected override void EnsureCursorIsVisible(bool animated) {
            if (this.Parent != null) {
                Rectangle cursorRect = CursorShape.Bounds;
                cursorRect.Offset(this.X, this.Y);
                Parent.BringIntoView(cursorRect, animated);
            }
        }

        protected override Bridezo.Shapes.Shape CreateDefaultBackground() {
            return new Bridezo.Shapes.TextBoxShape();
        }
        protected override Bridezo.Shapes.Shape CreateDefaultChrome() {
            return new Bridezo.Shapes.BackgroundShape {
                Texture = SysImages.TextBoxChrome,
                Color = PhoneColors.Accent
            };
        }

        private void DisposeSelectedLines() {
            foreach (RectangleShape shape in this.selectedLines) {
                shape.Dispose();
            }
            this.selectedLines.Clear();
        }

        private void DisposeLabels() {
            foreach (StringShape shape in this.labels) {
                shape.Dispose();
            }
            this.labels.Clear();
        }

        public override void OnGotFocus() {
            base.OnGotFocus();
        }
        public override void OnLostFocus() {
            base.OnLostFocus();
        }
        /// <summary>
        /// Clamps the needed height between MinLines and MaxLines worth of lines, each plus the
        /// vertical padding. Example: CharHeight 20, padding height 8, MinLines 2, MaxLines 4 and 5
        /// wrapped lines need 108, above the maximum of 88, so Height becomes 88.
        /// </summary>
        private void CalculateHeight() {
            if (this.autoHeight) {
                int charHeight = Font.CharHeight;
                int minH = charHeight * minLines + clientMargin.Height;
                int maxH = this.maxLines > 0 ? charHeight * this.maxLines + clientMargin.Height : int.MaxValue;
                int totH = clientMargin.Height + this.TotalHeight;
                if (totH < minH) {
                    totH = minH;
                } else if (totH > maxH) {
                    totH = maxH;
                }
                if (this.Height != totH) {
                    this.Height = totH;
                }
            }
        }
        /// <summary>
        /// Resizes the pool to TotalHeight / CharHeight + 1, one more than the line count and at
        /// least one: 3 lines give 4 labels. Surplus labels are disposed from the end. New ones get
        /// the current font and color, which CreateShapes sets again anyway.
        /// </summary>
        private void CreateLabels() {
            int charHeight = Font.CharHeight;
            int lineCount = this.TotalHeight / charHeight + 1;
            if (lineCount < 1) {
                lineCount = 1;
            }
            while (this.labels.Count > lineCount) {
                var index = this.labels.Count - 1;
                var shape = this.labels[index];
                shape.Dispose();
                this.labels.RemoveAt(index);
            }
            while (this.labels.Count < lineCount) {
                var shape = new StringShape {
                    Color = this.TextColor,
                    Font = this.Font,
                    LineMode = LineMode.SingleLine,
                    Alignment = Alignment.Near,
                    LineAlignment = Alignment.Near
                };
                this.labels.Add(shape);
            }
        }
        
        /// <summary>
        /// Only a width change alters wrapping; height-only changes skip this. Lines are recomputed
        /// first because CalculateHeight and SelectCore both read them. Reselecting moves the
        /// highlight and cursor to the new wrap positions.
        /// </summary>
        protected override void OnSizeChanging(Size oldValue) {
            base.OnSizeChanging(oldValue);
            if (oldValue.Width != this.Width) {
                this.CalculateLines();
                this.CalculateHeight();
                this.SelectCore(this.SelectionStart, this.SelectionLength);
            }
        }

        private void CalculateLines() {
            // Wraps to the inner width with unbounded height so no line is dropped for lack of
            // room.
            this.lines = this.Font.WordWrapLines(this.Text, new Size(this.Width - clientMargin.Width, int.MaxValue), 0);
        }

        protected override void OnTextAssigned() {
            base.OnTextAssigned();
        }

        /// <summary>
        /// Order matters: the label pool is sized from TotalHeight, which comes from the freshly
        /// wrapped lines, and the height then follows the new line count.
        /// </summary>
        protected override void OnTextChanged() {
            base.OnTextChanged();
            this.CalculateLines();
            this.CreateLabels();

            if (this.autoHeight) {
                this.CalculateHeight();
            }
        }

        protected override void OnTextChanging(String oldValue, String newValue) {
            base.OnTextChanging(oldValue, newValue);
        }

        /// <summary>
        /// Rebuilds the shape list in this order: background, selection rectangles in the visible
        /// range, cursor, then the labels of the visible lines. The text is therefore added after
        /// its highlight.
        /// </summary>
        private void CreateShapes() {
            this.Shapes.Clear();
            if (this.Background != null) {
                this.Shapes.AddLast(this.Background);
            }

            Rectangle clipRect = this.GetClipRect();

            int clipHeight = this.Height - clientMargin.Height;
            int startScroll = 0;
            int endScroll = startScroll + clipHeight;
            // The scroll window starts at 0, so the scan begins at the first rectangle reaching
            // below 0. It stops at the first rectangle that starts below the inner height.
            for(int i = GetFirstSelection(startScroll); i < this.selectedLines.Count; i++) {
                var shape = this.selectedLines[i];
                if (shape.Y > endScroll) {
                    break;
                }
                this.Shapes.AddLast(shape);
            }

            this.Shapes.AddLast(this.CursorShape);

            int clipWidth = this.Width - clientMargin.Width;
            int clipX = clientMargin.LeftZero;
            int labelCount = this.labels.Count;
            int charHeight = this.Font.CharHeight;
            int clipY = clientMargin.TopZero;
            // Visible line range from the clip rectangle, bounded by both the label and line
            // counts. Example: clip 0 to 65 with CharHeight 20 gives end 4, which is cut to 3 when
            // only 3 lines exist.
            int clipStart = this.GetLineIndexAt(clipRect.Top);
            int clipEnd = Math.Min(this.labels.Count, this.GetLineIndexAt(clipRect.Bottom) + 1);
            int lineCount = this.lines != null ? this.lines.Count : 0;
            if (clipEnd > lineCount) {
                clipEnd = lineCount;
            }
            for (int i = clipStart; i < clipEnd; i++) {
                var shape = this.labels[i];
                // Line i sits i line heights below the top padding. Its rectangle spans the whole
                // inner height but draws only one line.
                int locY = i * charHeight + clipY;
                shape.Bounds = ScaledRect(clipX, locY, clipWidth, clipHeight);
                shape.Font = this.Font;
                shape.Color = this.textColor;
                shape.Text = this.lines[i];
                shape.Alignment = this.alignment;
                this.Shapes.AddLast(shape);
            }
        }

        /// <summary>
        /// Binary search for the first rectangle whose bottom lies below y. A candidate is returned
        /// once it is the first rectangle or the one before it ends at or above y. If the loop ends
        /// without a hit, including for empty or one-element lists, it returns 0 and the caller
        /// scans from the start.
        /// </summary>
        private int GetFirstSelection(int y) {
            var list = this.selectedLines;
            int imin = 0, imax = list.Count - 1;
            while(imin < imax) {
                int imid = (imax + imin) / 2;
                var shape = list[imid];
                int maxY = shape.Height + shape.Y;
                if (maxY > y) {
                    if (imid == 0) {
                        return imid;
                    }
                    shape = list[imid - 1];
                    maxY = shape.Height + shape.Y;
                    if (maxY <= y) {
                        return imid;
                    }
                    imax = imid - 1;
                } else {
                    imin = imid + 1; 
                }
            }
            return 0;
        }

        /// <summary>
        /// Shapes are rebuilt only for size, layout, text or internal changes. Cursor visibility
        /// and size (3 wide, one line high, scaled) follow size, margin or appearance changes.
        /// </summary>
        protected override void OnLayout() {
            if (CheckFlag(InvalidationFlag.Size | InvalidationFlag.Layout | InvalidationFlag.Text | InvalidationFlag.Internal)) {
                this.CreateShapes();
            }
            if (CheckFlag(InvalidationFlag.Size | InvalidationFlag.Margin | InvalidationFlag.Appearance)) {
                var background = this.Background;
                this.CursorShape.Visible = this.IsCursorVisible;
                this.CursorShape.Size = ScaledSize(3, this.Font.CharHeight);
            }
            base.OnLayout();
        }
        /// <summary>
        /// Pixel offset to line index, rounded down and never negative: 45 with CharHeight 20 gives
        /// 2.
        /// </summary>
        private int GetLineIndexAt(int top) {
            int charHeight = Font.CharHeight;
            int index = top / charHeight;
            return index > 0 ? index : 0;
        }
        
        /// <summary>
        /// Joins lines from the first one, each ended with '\n', until the inner height is used up:
        /// 60 with CharHeight 20 takes 3 lines.
        /// </summary>
        private string GetDisplayText() {
            int charHeight = this.Font.CharHeight;
            int startIndex = this.GetLineIndexAt(0);
            int maxH = this.Height - clientMargin.Height;
            var sb = new System.Text.StringBuilder();
            while (maxH > 0 && startIndex < this.lines.Count) {
                sb.Append(this.lines[startIndex]);
                sb.Append('\n');

                startIndex += 1;
                maxH -= charHeight;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Drops the old highlight first. With a selection, adds one rectangle per line from the
        /// start row to the end row, capped at the last line. The start row begins at the start
        /// column and later rows at the padding edge. The end row stops at the end column. With no
        /// selection only the cursor moves.
        /// </summary>
        protected override void SelectCore(int start, int length) {
            this.DisposeSelectedLines();
            if (length > 0) {
                int txtLength = this.Text.Length;
                Size measure = Size.Empty;

                int charHeight = this.Font.CharHeight;

                Point startCur = this.GetCursorFromIndex(start);
                Point endCur = this.GetCursorFromIndex(start + length);

                int maxY = Math.Min(this.lines.Count - 1, endCur.Y);
                for (int i = startCur.Y; i <= maxY; i++) {
                    string txt = this.lines[i];
                    // Offsets come from measuring the line's prefix and are then shifted by
                    // Measure for the alignment.
                    int x = startCur.Y == i ? this.Font.MeasureString(txt, 0, startCur.X).Width : 0;
                    int x2 = Measure(x, txt);
                    int toX = Measure(this.Font.MeasureString(txt, 0, i == endCur.Y ? endCur.X : this.Width).Width, txt);

                    var shape = new RectangleShape {
                        Color = TextboxBase.HighlightColor,

                        Location = ScaledPoint(clientMargin.LeftZero + (i == startCur.Y ? x2 : 0), clientMargin.TopZero + i * charHeight),
                        Size = ScaledSize(toX - x2, charHeight)
                    };
                    this.selectedLines.Add(shape);
                }
            } else {
                int charHeight = this.Font.CharHeight;
                Point newCursor = this.GetCursorFromIndex(start);
                int x = 0;
                if (this.lines.Count > newCursor.Y) {
                    x = Measure(this.Font.MeasureString(this.lines[newCursor.Y], 0, newCursor.X).Width, this.lines[newCursor.Y]);
                }
                this.CursorShape.Location = ScaledPoint(clientMargin.LeftZero + x, clientMargin.TopZero + newCursor.Y * charHeight);
            }
        }

        /// <summary>
        /// Adds the free space that the alignment leaves before the line. With Width 200, padding
        /// width 16 and text 84 wide, 100 is free. An x of 10 then becomes 10, 110 or 60 for Near,
        /// Far or Center.
        /// </summary>
        private int Measure(int width, string text) {
            switch (this.alignment) {
                case Alignment.Near:
                    return width;
                case Alignment.Far:
                    int w = this.Width - clientMargin.Width - this.Font.MeasureString(text).Width;
                    return width + w;
                case Alignment.Center:
                    w = this.Width - clientMargin.Width - this.Font.MeasureString(text).Width;
                    return width + w / 2;
            }
            return width;
        }
        /// <summary>
        /// A 1-pixel-wide rectangle. X is the left padding plus the width of the text before the
        /// column, Y is the top padding plus the line offset, and the height is the measured text
        /// height.
        /// </summary>
        protected Rectangle GetBoundsFromCharIndex(int index) {
            var newCursor = this.GetCursorFromIndex(index);
            var s = this.lines.Count > newCursor.Y ? this.lines[newCursor.Y] : string.Empty;
            var size = this.Font.MeasureString(s, 0, newCursor.X);

            int x = size.Width + clientMargin.LeftZero;
            int y = this.Font.CharHeight * newCursor.Y + clientMargin.TopZero;
            return new Rectangle(x, y, 1, size.Height);
        }


        
        /// <summary>
        /// Subtracts each line's length until the remaining offset falls inside a line; the last
        /// line takes any remainder. With lines "abc " and "de", index 4 gives (0,1) and index 5
        /// gives (1,1). An index equal to a line's length therefore lands at the start of the next
        /// line.
        /// </summary>
        public System.Drawing.Point GetCursorFromIndex(int index) {
            int offset = index;
            int lineIndex;
            for (lineIndex = 0; lineIndex < (this.lines.Count - 1); lineIndex++) {
                var line = this.lines[lineIndex];
                int lineLength = line.Length;
                if (lineLength > offset) {
                    break;
                }
                offset -= lineLength;
            }
            return new System.Drawing.Point(offset, lineIndex);

        }
        /// <summary>
        /// Inverse mapping: the column is clamped to 0 through the line length minus 1. The
        /// preceding line lengths are added, and the result is capped at Text.Length. Lines of
        /// length 4 and 2 with cursor (3,1) give 4 + 1 = 5.
        /// </summary>
        public int GetIndexFromCursor(Point cursor) {
            int lc = Math.Min(this.lines.Count, cursor.Y);
            int chc = Math.Max(0, Math.Min(cursor.X, this.lines[lc].Length - 1));
            for (int i = 0; i < lc; i++) {
                chc += this.lines[i].Length;
            }
            return Math.Min(this.Text.Length, chc);
        }

        /// <summary>
        /// The row comes from y, clamped to existing lines: y 45 with CharHeight 20 gives row 2.
        /// The column comes from the font after undoing the alignment shift.
        /// </summary>
        protected override int GetIndexFromPixel(Point pixel) {
            int txtLength = this.Text.Length;
            int y = pixel.Y / this.Font.CharHeight;
            if (y < 0) {
                y = 0;
            }
            if (y >= this.lines.Count) {
                y = this.lines.Count - 1;
            }
            int lineStart = 0;
            for (int i = 0; i < y; i++) {
                lineStart += this.lines[i].Length;
            }
            string text = this.lines.Count > 0 ? this.lines[y] : string.Empty;
            int lineLength = text.Length;
            // On any line but the last the caret cannot pass the last character, so a tap beyond
            // the line's end stops before it.
            if ((lineLength) > 0 && y < this.lines.Count - 1) {
                lineLength--;
            }
            int x2;
            switch(this.alignment) {
                case Alignment.Far:
                    x2 = this.Width - clientMargin.Width - this.Font.MeasureString(text).Width;
                    pixel.X -= x2;
                    break;
                case Alignment.Center:
                    x2 = this.Width - clientMargin.Width - this.Font.MeasureString(text).Width;
                    pixel.X -= x2/2;
                    break;
            }
            int charIndex = this.Font.GetIndex(text, pixel.X, 0, false);
            if (charIndex > lineLength) {
                charIndex = lineLength;
            }
            return lineStart + charIndex;
        }
        /// <summary>
        /// Stored before the base handler runs. The event is then marked handled whatever the base
        /// did.
        /// </summary>
        protected internal override void OnTouchDown(TouchEventArgs e) {
            this.touchPoint = e.Position;
            base.OnTouchDown(e);
            e.Handled = true;
        }

        /// <summary>
        /// Moves one line down keeping the column, which GetIndexFromCursor clamps to the target
        /// line, and collapses the selection. Does nothing on the last line.
        /// </summary>
        protected override void DownKey() {
            Point curPos = this.Cursor;

            curPos.Y += 1;
            if (curPos.Y < this.lines.Count) {
                var index = this.GetIndexFromCursor(curPos);
                this.Select(index, 0);
                this.EnsureCursorIsVisible(false);
            }
        }

        /// <summary>
        /// Same move upwards; does nothing on the first line.
        /// </summary>
        protected override void UpKey() {
            Point curPos = this.Cursor;

            if (curPos.Y > 0) {
                curPos.Y -= 1;
                var index = this.GetIndexFromCursor(curPos);
                this.Select(index, 0);
                this.EnsureCursorIsVisible(false);
            }
        }

        protected override void ScrollText(PanEventArgs e) {
        }

        /// <summary>
        /// Both limit changes recompute the height, which only takes effect with AutoHeight on.
        /// </summary>
        protected virtual void OnMinLinesChanged() {
            this.CalculateHeight();
        }

        protected virtual void OnMaxLinesChanged() {
            this.CalculateHeight();
        }

        /// <summary>
        /// Cursor and selection start share the bounds at SelectionStart; the end uses
        /// SelectionStart plus SelectionLength.
        /// </summary>
        protected override Rectangle GetCursorRect() {
            return this.GetBoundsFromCharIndex(this.SelectionStart);
        }

        protected override Rectangle GetSelectionStartRect() {
            return this.GetBoundsFromCharIndex(this.SelectionStart);
        }
        protected override Rectangle GetSelectionEndRect() {
            return this.GetBoundsFromCharIndex(this.SelectionStart + this.SelectionLength);
        }
    }
}
