using System;
using System.Windows.Forms;
using System.Threading;
using Cvb;

namespace Gecko
{
    public class CompositeCvbImg
    {
        public const int m_nNumBufs = 5;
        int m_nRows = 1;
        int m_nCols = 2;
        int m_nTotalW = 0;
        int m_nTotalH = 0;
        int m_nComponents = 0;
        public int m_nOverlapWidthPix = 0;
        public int m_nCompositionMode = 0;//0=Normal, 1=Margin

        Image.IMG[] m_ImgComposite = new Image.IMG[m_nNumBufs]; //Use 5 buffers to avoid contention for the display thread
        volatile int m_nCurrentBuffer = 0;
        Semaphore m_CompositeSemaphoreLock;
        bool[] m_bCompleted = new bool[4];

        public CompositeCvbImg()
        {
            for (int i = 0; i < m_nNumBufs; i++)
                m_ImgComposite[i] = 0;
            m_nCurrentBuffer = 0;
            m_CompositeSemaphoreLock = new Semaphore(1, 1);
        }

        /// <summary>
        /// Releases every buffer, including handles that were never created and are still 0.
        /// </summary>
        ~CompositeCvbImg()
        {
            for (int i = 0; i < m_nNumBufs; i++)
            {
                Image.ReleaseObj(m_ImgComposite[i]);
                m_ImgComposite[i] = 0;
            }
            m_nCurrentBuffer = 0;
        }

        public bool CreateComposite(Image.IMG[] SubImgs)
        {
            m_nComponents = SubImgs.Length;

            //Create main image based on # of subarrays.
            switch (m_nComponents)
            {
                case 0: //shouldn't happen
                    MessageBox.Show("Warning:A composite image was prepared for zero subimages.");
                    return false;
                case 1: //shouldn't happen
                    MessageBox.Show("Warning:A composite image was prepared for one subimage.");
                    return false;
                case 2:
                    m_nRows = 1;
                    m_nCols = 2;
                    m_nTotalW = Image.ImageWidth(SubImgs[0]);
                    m_nTotalW += Image.ImageWidth(SubImgs[1]);
                    m_nTotalH = Math.Max(Image.ImageHeight(SubImgs[0]),Image.ImageHeight(SubImgs[1]));
                    break;
                case 3:
                    m_nRows = 2;
                    m_nCols = 2;
                    m_nTotalW = Image.ImageWidth(SubImgs[0]);
                    m_nTotalW += Image.ImageWidth(SubImgs[1]);
                    m_nTotalH = Image.ImageHeight(SubImgs[0]);
                    m_nTotalH += Image.ImageHeight(SubImgs[2]);
                    break;
                case 4:
                    m_nRows = 2;
                    m_nCols = 2;
                    m_nTotalW = Math.Max(Image.ImageWidth(SubImgs[0]), Image.ImageWidth(SubImgs[2]));
                    m_nTotalW += Math.Max(Image.ImageWidth(SubImgs[1]), Image.ImageWidth(SubImgs[3]));
                    m_nTotalH = Math.Max(Image.ImageHeight(SubImgs[0]), Image.ImageHeight(SubImgs[1]));
                    m_nTotalH += Math.Max(Image.ImageHeight(SubImgs[2]), Image.ImageHeight(SubImgs[3]));
                    break;

            }
            // Two overlap widths come off the composite width. With widths 1024 and 1024 and an
            // overlap of 8, the composite is 2032 wide.
            m_nTotalW -= 2 * m_nOverlapWidthPix; //overlaps, subtract twice, once for each image

            //create shared templates for work area now
            for (int i = 0; i < m_nNumBufs; i++)
            {
                // Each buffer is a single-plane image of the combined size. Calling this again
                // releases the earlier images first.
                Image.ReleaseObj(m_ImgComposite[i]);
                Image.CreateGenericImage(1, m_nTotalW, m_nTotalH, false, out m_ImgComposite[i]);
            }
            return true;
        }

        //Since more than one buffer exists, need to coordinate across cores and threads (if only MONO images, this code is overkill)
        public bool Compose(Image.IMG InputImg,int Index)  //returns true if finalize image is now ready.
        {
            switch (m_nCompositionMode)
            {
                case 0:    ComposeNormal(InputImg, Index); break;
                case 1:    ComposeMargin(InputImg, Index); break;
                default: ComposeNormal(InputImg, Index); break;
            }

            // Index must be 0 to 3. Any other value throws here, after the copy into the composite
            // has already been done.
            m_bCompleted[Index] = true; //to determine if all data is ready
            // Only the slots of the sub-images count: three sub-images fill three of the 2x2 grid's
            // four slots.
            for (int i = 0; i < m_nComponents; i++)
            {
                if (m_bCompleted[i] == false)
                    return false;
            }
            //if we've gotten here, we're done, reset and return
            for (int i = 0; i < m_nComponents; i++)
                m_bCompleted[i] = false;

            // The finished composite is kept for readers; the next one goes into the next buffer.
            AdvanceBuffers();
            return true;
        }

        //faster composition, but might overlap out of region
        public bool ComposeNormal(Image.IMG InputImg, int Index)
        {
            int nXW = Image.ImageWidth(InputImg);
            int nYH = Image.ImageHeight(InputImg);

            // Index selects the tile: odd indices go right, 2 and 3 go to the bottom row. With
            // m_nTotalW 2000 and 2 columns, index 1 starts at x 1000 and index 0 at x 0.
            int nTotalX = (Index % 2) * m_nTotalW / m_nCols;
            int nTotalY = ((Index >= 2) ? 1 : 0) * m_nTotalH / m_nRows;

            Image.TArea SrcArea;
            SrcArea.X0 = 0;
            SrcArea.Y0 = 0;
            SrcArea.X1 = 0;
            SrcArea.Y1 = nYH;
            SrcArea.X2 = nXW;
            SrcArea.Y2 = 0;

            Image.IMG imgComposite = LockCurrentImg();

            bool bRes =  Image.CopyImageArea(InputImg, imgComposite, 0, 0, SrcArea, nTotalX, nTotalY);

            ReleaseCurrentImg();

            return bRes;
        }

        //slightly slower, but not overlapping
        public bool ComposeMargin(Image.IMG InputImg, int Index)
        {
            int nXW = Image.ImageWidth(InputImg);
            int nYH = Image.ImageHeight(InputImg);

            int nTotalX = (Index % 2) * m_nTotalW / m_nCols;
            int nTotalY = ((Index >= 2) ? 1 : 0) * m_nTotalH / m_nRows;

            Image.TArea SrcArea;

            if (Index % 2 == 0)
            {
                SrcArea.X0 = 0;
                SrcArea.Y0 = 0;
                SrcArea.X1 = 0;
                SrcArea.Y1 = nYH;
                // Trims the overlap plus one extra column from the right edge of the left-column
                // tiles (0 and 2); the right-column tiles instead trim the overlap from their left edge.
                SrcArea.X2 = nXW - (m_nOverlapWidthPix+1); //don't copy overlapping region
                SrcArea.Y2 = 0;
            }
            else
            {
                // The left edge is shifted by the overlap width, but the copy still goes to the
                // tile's left origin nTotalX.
                SrcArea.X0 = m_nOverlapWidthPix; //don't copy overlapping region
                SrcArea.Y0 = 0;
                SrcArea.X1 = m_nOverlapWidthPix; //don't copy overlapping
                SrcArea.Y1 = nYH;
                SrcArea.X2 = nXW;
                SrcArea.Y2 = 0;
            }

            Image.IMG imgComposite = LockCurrentImg();

            bool bRes = Image.CopyImageArea(InputImg, imgComposite, 0, 0, SrcArea, nTotalX, nTotalY);

            ReleaseCurrentImg();

            return bRes;
        }

        private void AdvanceBuffers()
        {
            m_CompositeSemaphoreLock.WaitOne();
            // Cycles through the buffers 0 to 4 and wraps back to 0. The index is changed only
            // while the semaphore is held.
            if (m_nCurrentBuffer == (m_nNumBufs - 1))
                m_nCurrentBuffer = 0;
            else
                m_nCurrentBuffer++;
            m_CompositeSemaphoreLock.Release();
        }

        public Image.IMG LockCurrentImg()
        {
            // Returns while holding the semaphore. Every call must be paired with
            // ReleaseCurrentImg, or all later compose, copy and advance calls block.
            m_CompositeSemaphoreLock.WaitOne();
            return m_ImgComposite[m_nCurrentBuffer];
        }

        public void ReleaseCurrentImg()
        {
            m_CompositeSemaphoreLock.Release();
        }

        public Image.IMG CopyCurrentImg()
        {
            Image.IMG imgOut;
            // The duplicate is made under the lock, so it cannot observe a tile copy half done. It
            // is the last finished composite, the buffer before the one the tiles now go into.
            // The caller owns the returned image.
            LockCurrentImg();
            Image.CreateDuplicateImage(m_ImgComposite[(m_nCurrentBuffer + m_nNumBufs - 1) % m_nNumBufs], out imgOut);
            ReleaseCurrentImg();
            return imgOut;
        }
    }
}
