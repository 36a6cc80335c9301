/*
 * Positions one, two or four display boxes inside a window's drawable area and builds composite
 * still images that mirror the chosen arrangement. Boxes are never touched directly: each is an
 * Action<Rectangle> registered with AddCallback, and every rearrangement ends by calling those
 * actions with the new bounds. NewWindowSize, UpdateAspectRatio and UpdateViewCount all recompute
 * the arrangement. For two or four views it picks the layout whose boxes cover the most area and
 * records it in CurrentLayout. ComposeImages later reads CurrentLayout, so a composite follows the
 * layout last chosen on screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GeckoPlayer
{
    public class LayoutManager
    {
        private enum LayoutTypes { one_across_one_down,two_across_one_down,one_across_two_down, two_across_two_down, four_across_one_down, one_across_four_down };

        /// <summary>
        /// Set by UpdateViewCount for one view and by ArrangeDual or ArrangeQuad otherwise;
        /// ComposeImages reads it to choose side-by-side, grid or stacked placement.
        /// </summary>
        private  LayoutTypes CurrentLayout;
        /// <summary>
        /// Number of boxes currently arranged; it stays 0 until box 1 is registered, and
        /// UpdateArrangement does nothing while it is 0.
        /// </summary>
        private  int ViewCount;
        /// <summary>
        /// Window area minus DrawLimits, in window coordinates; it is empty until NewWindowSize
        /// first runs, so earlier arrangements hand out zero-size rectangles.
        /// </summary>
        private  Rectangle ValidDrawArea;
        /// <summary>
        /// Margins kept clear on each side of the window; read when NewWindowSize runs and again by
        /// the arrange methods as offsets.
        /// </summary>
        public  Padding DrawLimits { get; set; }

        /// <summary>
        /// Width divided by height of a view: the arrange methods derive a box height as width /
        /// AspectRatio and a box width as height * AspectRatio.
        /// </summary>
        private float AspectRatio=1.0f;
        // Update display layout arrangement (Callback actions) on aspect ratio change
        public void UpdateAspectRatio(float NewAspectRatio)
        {
            AspectRatio = NewAspectRatio;
            UpdateArrangement();
        }

        // Set 1,2 or 4 PictureBox views for arranging and insert the action box to move them around.
        public  int UpdateViewCount(int NewViews)
        {
            // A request is accepted only when every needed callback is registered; otherwise
            // ViewCount keeps its previous value, and that count is rearranged and returned. For
            // example, asking for 4 with only boxes 1 and 2 registered while showing 2 returns 2.
            // Counts other than 1, 2 and 4 are ignored the same way.
            switch (NewViews)
            {
                case 1:
                    if (Callback1 != null)
                    {
                        ViewCount = NewViews;
                        // Only the single-view case sets the layout here; for two and four views
                        // ArrangeDual or ArrangeQuad choose it.
                        CurrentLayout = LayoutTypes.one_across_one_down;
                    }
                ;break;
                case 2:
                    if (Callback1 != null && Callback2 != null)
                        ViewCount = NewViews;
                    break;
                case 4:
                    if(Callback1 != null && Callback2 != null && Callback3 != null && Callback4 != null)
                        ViewCount = 4;
                    break;
                default:break;
            }
            if (ViewCount == 0)
                return 0;
            UpdateArrangement();
            return ViewCount;
        }
        private Action<Rectangle> Callback1, Callback2, Callback3, Callback4;

        //get Move action command to be applied for each display instance
        public  void AddCallback(Action<Rectangle> Box, int BoxNumber)
        {
            switch(BoxNumber)
            {
                // Registering box 1 alone makes a single view active, but no arrangement runs
                // until the next resize, aspect or view-count update.
                case 1: Callback1 = Box ;ViewCount = 1; break;
                case 2: Callback2 = Box; break;
                case 3: Callback3 = Box; break;
                case 4: Callback4 = Box; break;
                default:break;
            }
        }
        // Move the display boxes around the screen up, down,left,right when window resizes. 
        public  void NewWindowSize(int Width, int Height) 
        {
            // Example: a 1000x700 window with 10 px margins on every side gives a draw area at
            // (10,10) sized 980x680. Nothing clamps the result, so margins larger than the window
            // give a negative width or height.
            ValidDrawArea.X = DrawLimits.Left;
            ValidDrawArea.Y = DrawLimits.Top;
            ValidDrawArea.Width = Width - (DrawLimits.Right + DrawLimits.Left);
            ValidDrawArea.Height = Height - (DrawLimits.Bottom + DrawLimits.Top);
            UpdateArrangement(); 
        }
        // get a composite image of 2 views for saving as a single image or video frame.
        // ..two_across_one_down or one_each_of two_down
        public Bitmap ComposeImages(Image Image1, Image Image2)
        {
            Bitmap ComposedImage = null;
            // With one image missing, a new copy of the other is returned alone; only when both
            // are null is an exception thrown.
            if (Image1 == null && Image2 == null)
                throw new NullReferenceException();
            if (Image2 == null)
            {
                ComposedImage = new Bitmap(Image1);
                return ComposedImage;
            }
            if (Image1 == null)
            {
                ComposedImage = new Bitmap(Image2);
                return ComposedImage;
            }
            int Width, Height, OffsetX1=0, OffsetY1=0;
            
            // Side by side only for two_across_one_down; any other layout stacks Image1 above
            // Image2. Example: 640x480 beside 320x240 gives a 960x480 canvas with Image2 drawn at
            // x=640 and the unused area left black.
            if (CurrentLayout == LayoutTypes.two_across_one_down)
            {
                Width = Image1.Width + Image2.Width;
                Height = Math.Max(Image1.Height, Image2.Height);
                OffsetX1 = Image1.Width;
            }
            else // layout type == one above other
            {
                Width = Math.Max(Image1.Width, Image2.Width);
                Height = Image1.Height + Image2.Height;
                OffsetY1 = Image1.Height;
            }

            // The returned bitmap is newly created and is not kept by this class.
            ComposedImage = CreateBlackImage(Width, Height);

            using (Graphics Canvas = Graphics.FromImage((Image)ComposedImage))
            {
                Canvas.DrawImage(Image1, new Point(0,0));
                Canvas.DrawImage(Image2, new Point(OffsetX1, OffsetY1));
            }
            return ComposedImage;
        }

        // get a composite image of 4 views organised in one of 3 arrangements for saving as a single image or video frame.
        // ..four_across_one_down , two_across_two_down or one_each_of-four_down
        public Bitmap ComposeImages(Image Image1, Image Image2, Image Image3, Image Image4)
        {
            Bitmap ComposedImage = null;
            if(Image1 == null || Image2 == null)
                throw new NullReferenceException("Bitmap save not supported in this layout, Pane 1 and 2 need to be loaded");

            Bitmap Blank3 = null, Blank4 = null;
            // Missing panes 3 and 4 become black placeholders sized like panes 1 and 2, so the
            // grid keeps its shape; they are disposed once drawn.
            if(Image3 == null)
                Image3 = Blank3 = CreateBlackImage(Image1.Width,Image1.Height);
            if(Image4 == null)
                Image4 = Blank4 = CreateBlackImage(Image2.Width, Image2.Height);

            int Width, Height;
            Point XYImage2, XYImage3, XYImage4;

            if (CurrentLayout == LayoutTypes.two_across_two_down)
            {
                // The right column starts after the wider of panes 1 and 3, and the bottom row
                // starts below the taller of panes 1 and 2, so no pane overlaps its neighbour.
                Width = Math.Max(Image1.Width + Image2.Width, Image3.Width + Image4.Width);
                Height = Math.Max(Image1.Height + Image2.Height, Image3.Height + Image4.Height);

                XYImage2 = new Point(Math.Max(Image1.Width, Image3.Width), 0);
                XYImage3 = new Point(0, Math.Max(Image1.Height, Image2.Height));
                XYImage4 = new Point(XYImage2.X,XYImage3.Y);
            }
            else if (CurrentLayout == LayoutTypes.four_across_one_down)
            {
                // Each pane starts where the previous one ends. For example, widths 320, 320, 640
                // and 320 put the panes at x = 0, 320, 640 and 1280 in a 1600-wide canvas.
                Width = Image1.Width + Image2.Width + Image3.Width + Image4.Width;
                Height = Math.Max(Math.Max(Image1.Height, Image2.Height), Math.Max(Image3.Height, Image4.Height));

                XYImage2 = new Point(Image1.Width, 0);
                XYImage3 = new Point(XYImage2.X + Image2.Width, 0);
                XYImage4 = new Point(XYImage3.X + Image3.Width, 0);
            }
            else // layout type == one above other (4 high)
            {
                // Any other layout, including the two-view layouts, stacks the four panes top to
                // bottom.
                Width = Math.Max(Math.Max(Image1.Width, Image2.Width), Math.Max(Image3.Width, Image4.Width));
                Height = Image1.Height + Image2.Height + Image3.Height + Image4.Height;

                XYImage2 = new Point(0, Image1.Height);
                XYImage3 = new Point(0,XYImage2.Y + Image2.Height);
                XYImage4 = new Point(0,XYImage3.Y + Image3.Height);
            }

            ComposedImage = CreateBlackImage(Width, Height);

            using (Graphics Canvas = Graphics.FromImage((Image)ComposedImage))
            {
                Canvas.DrawImage(Image1, new Point(0, 0));
                Canvas.DrawImage(Image2, XYImage2);
                Canvas.DrawImage(Image3, XYImage3);
                Canvas.DrawImage(Image4, XYImage4);
            }
            Blank3?.Dispose();
            Blank4?.Dispose();
            return ComposedImage;
        }

        private Bitmap CreateBlackImage(int width, int height)
        {
            // A new Bitmap starts transparent, so it is cleared to black to make uncovered regions
            // of a composite black.
            Bitmap BlackImage = new Bitmap(width, height);
            using (Graphics Canvas = Graphics.FromImage((Image)BlackImage))
                Canvas.Clear(Color.Black);
            return BlackImage;
        }

        // reposition display boxes - keep active ones, ignore those not used this layout
        private void UpdateArrangement()
        {
            // ViewCount values other than 1, 2 and 4 leave the boxes where they are.
            switch (ViewCount)
            {
                case 0: return;
                case 1: ArrangeSingle(); return;
                case 2: ArrangeDual(); return;
                case 4: ArrangeQuad(); return;
                default: return;
            }
        }

        // Make one box match the draw area dimensions and fit right into it.
        private void ArrangeSingle()
        {
            Callback1(ValidDrawArea);
        }

        //Arrange two display boxes in either a 2 cross 1 down or 2 down formation depending on avaialble space. 
        private void ArrangeDual()
        {
            int WidthPx, HeightPx;

            // Each score is the total area of the two boxes when their size is set by one
            // dimension. Side by side, a box is W/2 wide and (W/2)/AspectRatio high; stacked, it
            // is H/2 high and (H/2)*AspectRatio wide. Example: 800x600 with ratio 1.333 gives
            // 400*300*2 = 240000 against 300*399*2 = 239400, so the views go side by side.
            WidthPx = ValidDrawArea.Width / 2*(int)(ValidDrawArea.Width / 2/AspectRatio) *2 ;
            HeightPx = (ValidDrawArea.Height / 2)*(int)(ValidDrawArea.Height / 2f*AspectRatio) *2;

            Rectangle Rect1, Rect2;

            // A tie goes to the stacked layout.
            if(WidthPx>HeightPx)
            {
                CurrentLayout = LayoutTypes.two_across_one_down;
                Rect1 = new Rectangle(0, DrawLimits.Top, ValidDrawArea.Width / 2, ValidDrawArea.Height);
                Rect2 = Rect1;
                Rect1.X = DrawLimits.Left;
                Rect2.X = ValidDrawArea.Width / 2 + DrawLimits.Left;
            }
            else
            {
                CurrentLayout = LayoutTypes.one_across_two_down;
                Rect1 = new Rectangle(DrawLimits.Left, 0, ValidDrawArea.Width, ValidDrawArea.Height / 2 );
                Rect2 = Rect1;
                Rect1.Y = DrawLimits.Top ;
                Rect2.Y = ValidDrawArea.Height / 2 + DrawLimits.Top;
            }

            Callback1(Rect1);  
            Callback2(Rect2);
        }

        //Arrange four display boxes in either a 2 cross 2 down, 4 across or 4 down formation depending on avaialble space.
        private void ArrangeQuad()
        {
            int WidthPx2X2, WidthPx4X, WidthPx1X;

            // For the 2x2 grid the box size is set by whichever dimension limits it: if a box W/2
            // wide would fit within H/2 of height, width decides; otherwise height does.
            if ((int)(ValidDrawArea.Width / 2 / AspectRatio) <= ValidDrawArea.Height / 2)
                WidthPx2X2 =ValidDrawArea.Width / 2 * (int)(ValidDrawArea.Width / 2/AspectRatio) * 4;

            else 
                WidthPx2X2 = ValidDrawArea.Height / 2 * (int)(ValidDrawArea.Height / 2*AspectRatio) * 4;
            
            // The four-across score uses only the width, and the four-down score uses only the
            // height. Example: a 1600x400 area with ratio 1.333 scores 2x2 at 200*266*4 = 212800,
            // four across at 400*300*4 = 480000 and four down at 100*133*4 = 53200, so four across
            // wins.
            WidthPx4X = ValidDrawArea.Width / 4 * (int)(ValidDrawArea.Width / 4/AspectRatio) *4;
            WidthPx1X = ValidDrawArea.Height / 4 * (int)(ValidDrawArea.Height / 4*AspectRatio) *4;

            Rectangle Rect1, Rect2, Rect3, Rect4;
            // A layout must beat both others strictly; any tie falls through to four stacked.
            if (WidthPx2X2 > WidthPx4X && WidthPx2X2 > WidthPx1X)
            {
                CurrentLayout = LayoutTypes.two_across_two_down;
                 Rect1 = new Rectangle(0, 0, ValidDrawArea.Width / 2, ValidDrawArea.Height / 2);
                 Rect2 = Rect1;
                 Rect3 = Rect1;
                 Rect4 = Rect1;
                 Rect1.X = ValidDrawArea.Left;
                 Rect1.Y = ValidDrawArea.Top;
                 // Right-hand and lower boxes add DrawLimits to half the draw size, which matches
                 // ValidDrawArea's own offset as set by NewWindowSize.
                 Rect2.X = ValidDrawArea.Width / 2 + DrawLimits.Left;
                 Rect2.Y = DrawLimits.Top;
                 Rect3.X = ValidDrawArea.Left;
                 Rect3.Y = ValidDrawArea.Height / 2 + DrawLimits.Top;
                 Rect4.X = ValidDrawArea.Width / 2 + DrawLimits.Left;
                 Rect4.Y = ValidDrawArea.Height / 2 + DrawLimits.Top;
            }
            else if(WidthPx4X > WidthPx2X2 && WidthPx4X > WidthPx1X)
            {
                CurrentLayout = LayoutTypes.four_across_one_down;
                Rect1 = new Rectangle(0, ValidDrawArea.Top, ValidDrawArea.Width / 4, ValidDrawArea.Height);
                Rect2 = Rect1;
                Rect3 = Rect1;
                Rect4 = Rect1;
                Rect1.X = ValidDrawArea.Left;
                Rect2.X = ValidDrawArea.Width / 4 + DrawLimits.Left;
                Rect3.X = 2 * (ValidDrawArea.Width / 4) + DrawLimits.Left;
                Rect4.X = 3 * (ValidDrawArea.Width / 4) + DrawLimits.Left;
            }
            else
            {
                CurrentLayout = LayoutTypes.one_across_four_down;
                Rect1 = new Rectangle(ValidDrawArea.Left, 0, ValidDrawArea.Width, ValidDrawArea.Height / 4);
                Rect2 = Rect1;
                Rect3 = Rect1;
                Rect4 = Rect1;
                Rect1.Y = ValidDrawArea.Top;
                Rect2.Y = ValidDrawArea.Height / 4 + DrawLimits.Top;
                Rect3.Y = 2*(ValidDrawArea.Height / 4) + DrawLimits.Top;
                Rect4.Y = 3 * (ValidDrawArea.Height / 4) + DrawLimits.Top;
            }
            // All four actions are called on every rearrangement, so boxes 1 to 4 must all be
            // registered before four views are accepted.
            Callback1(Rect1);
            Callback2(Rect2);
            Callback3(Rect3);
            Callback4(Rect4);
        }
    }
}
