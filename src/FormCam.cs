/*
 * Shows a live camera preview, lets the user mark a crop rectangle over it, keeps snapshots of
 * that area as thumbnails, and uploads them to a server in chunks. A 50 ms timer pulls each frame
 * through Pick and the clipboard into pictureBox1, rotated and scaled by the user's settings. The
 * mouse handlers edit the shared corner fields beginX, beginY, endX and endY, which the paint
 * handler draws and CutImage maps back to frame pixels. Each snapshot is stored in cImageList
 * under a GUID string that its ListViewItem.Tag also holds, so the list view decides which
 * snapshots are uploaded and in what order. btnOK copies that order into cImgWrite and starts a
 * worker thread that sends an index XML and then each JPEG through UpFile, updating the UI through
 * Invoke. Rotation, size and crop rectangle are written to SysSet as they are used and read back
 * on Load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WebCamActiveX
{
	public class FormCam : Form
	{
        /// <summary>
        /// Endpoint for every request; the constructor appends a fixed relative path to the base
        /// address it is given.
        /// </summary>
        private string sPostUrl;
        /// <summary>
        /// Name of the index XML file on the server, combined with sFilePath.
        /// </summary>
        private string sSvrFileName;
        /// <summary>
        /// Server-side folder prefixed to every uploaded file name.
        /// </summary>
        private string sFilePath;

        /// <summary>
        /// Frame source, started in FormCam_Load and stopped in CloseForm; every timer tick calls
        /// its GrabImage.
        /// </summary>
        private Pick pick;

		/// <summary>
		/// 拍摄仪
		/// </summary>
		/// <param name="_sPostUrl">服务器地址</param>
		/// <param name="_sSvrFileName">服务器文件名</param>
		/// <param name="_sFilePath">保存路径</param>
        public FormCam(string _sPostUrl, string _sSvrFileName, string _sFilePath)
		{
            sPostUrl = _sPostUrl;
            // _sPostUrl must be non-empty, because the last character is read by index. A base
            // without a trailing slash gets one, so the path is never glued onto the host name.
            if (sPostUrl[sPostUrl.Length - 1] != '/')
                sPostUrl += "/";
            sPostUrl += "sxtsz/bsuf.aspx";
            sSvrFileName = _sSvrFileName;
            sFilePath = _sFilePath;

			InitializeComponent();
		}

		private void FormCam_Load(object sender, EventArgs e)
		{
			// Index 0 is set first so that a stored SysSet value out of range throws, lands in the
			// empty catch and leaves a valid 0° selection.
			cbxFilp.SelectedIndex = 0;

            try
            {
                cbxFilp.SelectedIndex = SysSet.iImgFilp;
            }
            catch { }

            // Same fallback: NumericUpDown rejects values outside its 30 to 100 range, so 100
            // stays when the stored value is invalid.
            nudPicSize.Value = 100;

            try
            {
                nudPicSize.Value = SysSet.iPicSize;
            }
            catch { }

            try
            {
                // A stored rectangle is restored only when its end corner is positive; otherwise
                // bDraw stays false and CutImage takes the whole frame.
                if (SysSet.iCutEndX > 0 && SysSet.iCutEndY > 0)
                {
                    beginX = SysSet.iCutBeginX;
                    beginY = SysSet.iCutBeginY;
                    endX = SysSet.iCutEndX;
                    endY = SysSet.iCutEndY;
                    bDraw = true;
                }
            }
            catch { }

            // Clears the designer placeholder text until the upload writes progress here.
            tslblSingleProgress.Text = "";
            tslblTotalProgress.Text = "";

            int iUSBIndex = 0;
            int x = 0;
            int w = 352;
            int h = 288;
            // The handle given to Pick belongs to the 1x1 panelPreview; the preview the user sees
            // is pictureBox1, filled by GetImages.
            pick = new Pick(this.panelPreview.Handle, iUSBIndex, x, w, h);
            pick.Start();
			// The timer starts only after Pick has started, since each tick calls GrabImage.
			timer1.Enabled = true;
		}

        //锁定图片加载
		public bool ThumbnailCallback ()
		{
			// Returning false tells GetThumbnailImage never to abort.
			return false;
		}

        /// <summary>
        /// Guard in timer1_Tick: a tick is skipped while the previous one is still inside
        /// GetImages.
        /// </summary>
        bool bTimerRun = false;

        /// <summary>
        /// Time of the previous tick; the gap is shown in the window title.
        /// </summary>
        private DateTime dtTimerBegin = DateTime.Now;
		/// <summary>
		/// Grabs one frame, reads it from the clipboard, rotates it by cbxFilp, scales it by the
		/// nudPicSize percentage and fits pictureBox1 into pnlPic at the same aspect ratio. Nothing
		/// happens when the clipboard holds no image. GDI errors and OutOfMemoryException are
		/// swallowed, so that frame is skipped and the last good one stays on screen.
		/// </summary>
		private void GetImages()
		{
            pick.GrabImage();
            if (Clipboard.ContainsImage())
            {
                Image _img = Clipboard.GetImage();
                if (_img != null)
                {
                    int iSize = Convert.ToInt32(nudPicSize.Value);
                    int imgWidth = 0;
                    int imgHeight = 0;
                    try
                    {
                        // Rotation runs before scaling, so for 90° and 270° the width and height
                        // used below are already swapped.
                        switch (cbxFilp.SelectedIndex)
                        {
                            case 1:
                                _img.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
                            case 2:
                                _img.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
                            case 3:
                                _img.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
                        }

                        // The size is a percentage: a 640x480 frame at 50 gives a 320x240 image.
                        imgWidth = (int)(_img.Width * Convert.ToDouble(iSize) / 100);
                        imgHeight = (int)(_img.Height * Convert.ToDouble(iSize) / 100);

                        // GetThumbnailImage yields a new image, which lets the finally block
                        // dispose the clipboard image _img.
                        Image NewImg = _img.GetThumbnailImage(imgWidth, imgHeight, new Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero);//不能是零增加内容

                        //调整picturebox的位置和大小
                        pictureBox1.Top = 0;
                        pictureBox1.Left = 0;

                        // The box first takes the panel's full height and a width from the aspect
                        // ratio, and fits the width instead if that is too wide. Example: panel
                        // 578x370 and image 320x240 give width 370/240*320 = 493.3, which fits, so
                        // the box is 493x370. StretchImage then fills the box without distortion.
                        double iPHeight = pnlPic.Height * 1.0;
                        double iPWidth = pnlPic.Height * 1.0 / (NewImg.Height * 1.0) * (NewImg.Width * 1.0);
                        if (iPWidth > pnlPic.Width)
                        {
                            iPWidth = pnlPic.Width * 1.0;
                            iPHeight = pnlPic.Width * 1.0 / (NewImg.Width * 1.0) * (NewImg.Height * 1.0);
                        }
                        pictureBox1.Height = Convert.ToInt32(iPHeight);
                        pictureBox1.Width = Convert.ToInt32(iPWidth);

                        // The new image is shown before the old one is disposed, so the box never
                        // paints a disposed image.
                        Image imgOld = pictureBox1.Image;
                        pictureBox1.Image = NewImg;
                        if (imgOld != null) imgOld.Dispose();

                        // Settings are saved only after a frame was processed without error.
                        SysSet.iImgFilp = cbxFilp.SelectedIndex;
                        SysSet.iPicSize = iSize;
                    }
                    catch (System.Runtime.InteropServices.ExternalException) { }
                    catch (OutOfMemoryException) { }
                    finally
                    {
                        _img.Dispose();
                    }
                }
            }
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
            if (!bTimerRun)
            {
                bTimerRun = true;
                // The title shows seconds since the previous tick, about 0.05 when frames keep up
                // with the 50 ms interval.
                this.Text = DateTime.Now.Subtract(dtTimerBegin).TotalSeconds.ToString();
                dtTimerBegin = DateTime.Now;
                GetImages();
                bTimerRun = false;
            }
		}

        /// <summary>
        /// Crop corners in pictureBox1 client coordinates; begin is where a drag started, so end
        /// may lie left of or above begin.
        /// </summary>
        int beginX;
        int beginY;
        int endX;
        int endY;
        /// <summary>
        /// True while a new rectangle is being drawn with the left button held.
        /// </summary>
        bool blnDown = false;

        /// <summary>
        /// 判断截图范围是否已完成
        /// </summary>
        bool bDraw = false;
        //截取后保存的多文件列表

        class cutImageClass
        {
            /// <summary>
            /// Pairs a snapshot with the GUID string stored in its ListViewItem.Tag.
            /// </summary>
            public string sGuid;
            public Image saveImage;
            public cutImageClass(string _sGuid, Image _saveImage)
            {
                this.sGuid = _sGuid; 
                this.saveImage = _saveImage;
            }
        }

        /// <summary>
        /// Every snapshot taken, looked up by GUID through GetImageFromList; btnOK uploads only the
        /// GUIDs still present in lvCutPic.
        /// </summary>
        List<cutImageClass> cImageList = new List<cutImageClass>();
        //保存可以保存的类

        //被保存的文件命，所以文件用Guid表示，保存时，key,value指向实际文件
        List<cutImageClass> cImgWrite = new List<cutImageClass>();
        
        //选中矩形区域框移动
        bool bMove = false;
        /// <summary>
        /// bMove drags the whole rectangle, bMoveV a left or right edge, bMoveH a top or bottom
        /// edge; MouseDown sets at most one of them.
        /// </summary>
        bool bMoveV = false;
        bool bMoveH = false;

        /// <summary>
        /// Last mouse position during a drag; in an edge drag it also marks the grabbed edge, since
        /// it equals beginX/endX or beginY/endY.
        /// </summary>
        int moveX, moveY;

        /// <summary>
        /// Interior hits need strict inequalities, while edge hits need the exact pixel column or
        /// row of an edge. A press that hits none of these starts a new rectangle.
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                //左键可以拖动长方形框或者缩放长方形框或者拖动截图
                //1.确定鼠标是否在长方形框内

                if (bDraw && e.X > beginX && e.X < endX && e.Y > beginY && e.Y < endY)
                {
                    bMove = true;

                    //2.确定鼠标是否在横轴线上
                }
                else if (bDraw && ((e.X == beginX || e.X == endX) && (e.Y > beginY && e.Y < endY)))
                {
                    bMoveV = true;

                    //3.确定鼠标是否在纵轴线上
                }
                else if (bDraw && ((e.Y == beginY || e.Y == endY) && (e.X > beginX && e.X < endX)))
                {
                    bMoveH = true;

                }

                if (bMove)
                {
                    moveX = e.X;
                    moveY = e.Y;
                }
                else if (bMoveV)
                {
                    moveX = e.X;
                }
                else if (bMoveH)
                {
                    moveY = e.Y;
                }
                else
                {
                    // The new rectangle keeps the old end corner until the first MouseMove
                    // overwrites it.
                    beginX = e.X;
                    beginY = e.Y;
                    blnDown = true;
                    bDraw = true;
                }                
            }
            else
            {
                // Any other button hides the rectangle, so CutImage takes the full frame and Paint
                // stops writing the corners to SysSet.
                bDraw = false;
            }
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (blnDown)
                {
                    endX = e.X;
                    endY = e.Y;

                    // Refresh repaints the form and its children, so pictureBox1_Paint redraws the
                    // rectangle at once.
                    this.Refresh();
                }
                else if (bMove)
                {
                    int iChangeX, iChangeY;
                    // Example: moveX 100 and e.X 110 shift beginX and endX both by 10, keeping the
                    // width.
                    iChangeX = e.X - moveX;
                    iChangeY = e.Y - moveY;
                    beginX += iChangeX;
                    endX += iChangeX;
                    beginY += iChangeY;
                    endY += iChangeY;
                    moveX = e.X;
                    moveY = e.Y;
                    this.Refresh();
                }
                else if (bMoveV)
                {
                    // moveX still equals the grabbed edge, so comparing it with beginX and endX
                    // picks the edge that follows the mouse; updating moveX keeps that match on
                    // the next move.
                    if (moveX == beginX)
                    {
                        beginX = e.X;
                        moveX = e.X;
                    }
                    else if (moveX == endX)
                    {
                        endX = e.X;
                        moveX = e.X;
                    }

                    this.Refresh();
                }
                else if (bMoveH)
                {
                    if (moveY == beginY)
                    {
                        beginY = e.Y;
                        moveY = e.Y;
                    }
                    else if (moveY == endY)
                    {
                        endY = e.Y;
                        moveY = e.Y;
                    }

                    this.Refresh();
                }
                else
                {
                    // Reached only with the left button held and no drag active; the cursor shows
                    // the edge or interior under the mouse.
                    if ((e.X == beginX || e.X == endX) && (e.Y > beginY && e.Y < endY))
                    {
                        this.Cursor = Cursors.VSplit;
                    }
                    else if ((e.Y == beginY || e.Y == endY) && (e.X > beginX && e.X < endX))
                    {
                        this.Cursor = Cursors.HSplit;
                    }
                    else if (e.X > beginX && e.X < endX && e.Y > beginY && e.Y < endY)
                    {
                        this.Cursor = Cursors.SizeAll;
                    }
                    else { this.Cursor = System.Windows.Forms.Cursors.Default; }
                }
            }
            
        }

        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Releasing the left button ends whichever drag mode was active.
                if (blnDown) blnDown = false;
                if (bMove) bMove = false;
                if (bMoveV) bMoveV = false;
                if (bMoveH) bMoveH = false;
            }            
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            if (bDraw)
            {
                // Each paint saves the raw corners to SysSet, which FormCam_Load reads back on the
                // next open.
                SysSet.iCutBeginX = beginX;
                SysSet.iCutEndX = endX;
                SysSet.iCutBeginY = beginY;
                SysSet.iCutEndY = endY;

                // The end point lies before the begin point when the area was dragged up or to the left.
                Rectangle re = Rectangle.FromLTRB(Math.Min(beginX, endX), Math.Min(beginY, endY), Math.Max(beginX, endX), Math.Max(beginY, endY));
                Graphics g = e.Graphics;
                Pen p = new Pen(Color.Red, 1);
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                g.DrawRectangle(p, re);

                Color c = System.Drawing.Color.FromArgb(128, System.Drawing.Color.Gray);

                SolidBrush sb = new SolidBrush(c);

                // XOR of the whole client area with the rectangle leaves only the area outside it,
                // which is shaded gray at alpha 128.
                Region region = new Region(pictureBox1.ClientRectangle);
                region.Xor(re);
                g.FillRegion(sb, region);
                p.Dispose(); sb.Dispose(); region.Dispose();
            }
        }

        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void btnCut_Click(object sender, EventArgs e)
        {
            CutImage();
        }

        /// <summary>
        /// 根据guid查找图片
        /// </summary>
        /// <param name="_guid"></param>
        /// <returns></returns>
        private Image GetImageFromList(string _guid)
        {
            // Linear search by GUID; returns null when no entry matches.
            for (int i = 0; i < cImageList.Count; i++)
            {
                if (_guid == cImageList[i].sGuid)
                    return cImageList[i].saveImage;
            }
            return null;
        }

        /// <summary>
        /// 剪切画布中的图片
        /// </summary>
        private void CutImage()
        {
            Image imgTest = pictureBox1.Image;
            // No frame has come from the camera yet, so there is nothing to take.
            if (imgTest == null) return;
            // The copy gets pixels of its own before any cropping.
            Bitmap imgTest2 = new Bitmap(imgTest);

            if (bDraw)
            {
                // The ratio comes from the heights alone, which is valid because GetImages sized
                // pictureBox1 to the image's aspect ratio. Example: a 320x240 image in a 493x370
                // box gives 240/370 = 0.649, so box x 100 becomes pixel 65.
                double iRate = imgTest.Height * 1.0 / (pictureBox1.Height * 1.0);
                int ibeginX = Convert.ToInt32(Math.Min(beginX, endX) * iRate);
                int ibeginY = Convert.ToInt32(Math.Min(beginY, endY) * iRate);
                int iendX = Convert.ToInt32(Math.Max(beginX, endX) * iRate);
                int iendY = Convert.ToInt32(Math.Max(beginY, endY) * iRate);

                // Corners are clamped to the image; a rectangle lying wholly outside discards the
                // copy and returns without a snapshot.
                ibeginX = ibeginX < 0 ? 0 : ibeginX;
                ibeginY = ibeginY < 0 ? 0 : ibeginY;

                iendX = iendX > imgTest.Width ? imgTest.Width : iendX;
                iendY = iendY > imgTest.Height ? imgTest.Height : iendY;

                if (ibeginX > imgTest.Width || ibeginY > imgTest.Height ||
                    iendX < 0 || iendY < 0)
                {
                    imgTest2.Dispose();
                    return;
                }

                // The using block disposes the full-frame copy once Clone has taken the marked
                // area into a new bitmap.
                using (Bitmap imgFrame = imgTest2)
                    imgTest2 = (Bitmap)imgFrame.Clone(new Rectangle(ibeginX, ibeginY,
                        iendX - ibeginX, iendY - ibeginY), imgFrame.PixelFormat);
            }

            // imgTest2 is a copy with pixels of its own, so the stored snapshot keeps them after
            // the preview image is replaced on the next tick.

            string sGuid = Guid.NewGuid().ToString();

            // The snapshot is registered in three places: cImageList by GUID, imgList as a
            // thumbnail, and lvCutPic as an item whose ImageIndex is the thumbnail just appended.
            cImageList.Add(new cutImageClass(sGuid, imgTest2));
            imgList.Images.Add(imgTest2);
            ListViewItem lvItem = new ListViewItem();
            lvItem.Tag = sGuid;
            lvItem.ImageIndex = imgList.Images.Count - 1;
            lvCutPic.Items.Add(lvItem);

            System.Media.SoundPlayer sp = new System.Media.SoundPlayer(WebCamActiveX.Properties.Resources.snap);
            sp.Play();
        }

        private void FormCam_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so F8 reaches the form wherever the focus is; the btnCut.Enabled
            // check blocks snapshots during an upload.
            if (btnCut.Enabled && e.KeyCode == Keys.F8)
            {
                CutImage();
            }
        }

        private void lvCutPic_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Starts an in-list move; DragDrop receives the ListViewItem itself as the data.
            lvCutPic.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        private void lvCutPic_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void lvCutPic_DragOver(object sender, DragEventArgs e)
        {
            Point fp = new Point(e.X, e.Y);
            Point lvp = lvCutPic.PointToClient(fp);
            // Selecting the item under the pointer marks where the drop will land.
            ListViewItem hoverItem = lvCutPic.GetItemAt(lvp.X, lvp.Y);
            if (hoverItem != null) hoverItem.Selected = true;
        }

        private void lvCutPic_DragDrop(object sender, DragEventArgs e)
        {
            // The clone is inserted before the hovered item and then the original is removed.
            // Example: dropping item 3 on item 1 puts the clone at 1 and removes the original,
            // which has moved to 4. A drop on empty space changes nothing.
            ListViewItem movedItem = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
            Point fp = new Point(e.X, e.Y);
            Point lvp = lvCutPic.PointToClient(fp);
            ListViewItem hoverItem = lvCutPic.GetItemAt(lvp.X, lvp.Y);
            if (null == hoverItem) return;
            lvCutPic.Items.Insert(hoverItem.Index, (ListViewItem)movedItem.Clone());
            lvCutPic.Items.Remove(movedItem);
            //的乱排重排的效果
            lvCutPic.Alignment = ListViewAlignment.Default;
            lvCutPic.Alignment = ListViewAlignment.Top;
        }

        private void lvCutPic_MouseClick(object sender, MouseEventArgs e)
        {
            // The menu opens only when exactly one item is selected, since its actions work on
            // SelectedItems[0].
            if (e.Button == MouseButtons.Right && lvCutPic.SelectedItems.Count == 1)
            {
                cMenuStrip.Show(Control.MousePosition);
            }
        }

        private void ShowPic()
        {
            // Shows the full stored snapshot rather than the 128x128 thumbnail; picPreview
            // auto-sizes inside a scrolling tab.
            tabcALL.SelectTab(tpPic);
            if (lvCutPic.SelectedItems.Count > 0)
            {
                picPreview.Image = GetImageFromList(lvCutPic.SelectedItems[0].Tag.ToString());
            }
        }

        private void lvCutPic_DoubleClick(object sender, EventArgs e)
        {
            ShowPic();
        }

        private void tsmiDel_Click(object sender, EventArgs e)
        {
            if (lvCutPic.SelectedItems.Count == 0) return;
            // Only the list item is removed, so btnOK no longer uploads that snapshot; its
            // cImageList entry and thumbnail stay.
            lvCutPic.Items.RemoveAt(lvCutPic.SelectedItems[0].Index);
        }

        /// <summary>
        /// 旋转图像
        /// </summary>
        /// <param name="rft">旋转参数</param>
        protected void RotateCutImage(RotateFlipType rft)
        {
            // The stored image is rotated in place. The thumbnail is replaced by appending a
            // rotated copy to imgList and pointing the item's ImageIndex at it; ShowPic then shows
            // the rotated snapshot.
            if (lvCutPic.SelectedItems.Count == 0) return;
            for (int i = 0; i < cImageList.Count; i++)
            {
                if (cImageList[i].sGuid == lvCutPic.SelectedItems[0].Tag.ToString())
                {
                    cImageList[i].saveImage.RotateFlip(rft);
                    int iSelImgIndex = lvCutPic.SelectedItems[0].ImageIndex;
                    Image tmpImg = (Image)imgList.Images[iSelImgIndex].Clone();
                    tmpImg.RotateFlip(rft);
                    imgList.Images.Add(tmpImg);
                    lvCutPic.SelectedItems[0].ImageIndex = imgList.Images.Count-1;
                    
                    ShowPic();
                    return;
                }
            }
        }

        private void tsmiLeft_Click(object sender, EventArgs e)
        {
            // Rotate270FlipNone turns the image 90° counterclockwise.
            RotateCutImage(RotateFlipType.Rotate270FlipNone);
        }

        private void tsmiRight_Click(object sender, EventArgs e)
        {
            RotateCutImage(RotateFlipType.Rotate90FlipNone);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            //清除待上传图像列表
            cImgWrite.Clear();

            //放入待上传图像列表--其实可以直接在上传时直接抽取转移
            //为了回复方便，分开写
            for (int i = 0; i < lvCutPic.Items.Count; i++)
                cImgWrite.Add(new cutImageClass(lvCutPic.Items[i].Tag.ToString(), GetImageFromList(lvCutPic.Items[i].Tag.ToString())));

            // An empty list stops here before any UI is disabled.
            if (cImgWrite.Count == 0)
            {
                MessageBox.Show("请先拍摄后在保存图片");
                return;
            }

            // The buttons and the list are disabled so the upload cannot start twice, close the
            // form halfway through or share an image with a rotation or preview.
            btnCancel.Enabled =  false;
            btnCut.Enabled = false;
            btnOK.Enabled = false;
            lvCutPic.Enabled = false;

			// The upload runs off the UI thread so the form stays responsive; as a background
			// thread it does not keep the process alive after exit.
			System.Threading.Thread thrDownload = new System.Threading.Thread(this.ThreadUpImg);
			thrDownload.IsBackground = true;
			thrDownload.Start();
        }

        /// <summary>
        /// Builds one XML document holding the index file and every JPEG as Base64, signs it and
        /// posts it in a single asynchronous request. sParam concatenates each file name and Base64
        /// body in document order, and the HMAC-MD5 of its UTF-8 bytes is passed to
        /// BestRSA.NewRSAEncrypt to form the s element.
        /// </summary>
        private void useWebClientUPData()
        {
            string sParam = "";

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            System.Xml.XmlNode dec = doc.CreateNode(System.Xml.XmlNodeType.XmlDeclaration, "xml", "");
            dec.Value = "version=\"1.0\" encoding=\"GBK\"";
            doc.AppendChild(dec);
            System.Xml.XmlNode rootNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "root", "");
            {
                System.Xml.XmlNode fileNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "f", "");
                System.Xml.XmlNode fileNameNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "n", "");                
                fileNameNode.InnerText = System.IO.Path.Combine(sFilePath, sSvrFileName);
                sParam += fileNameNode.InnerText;
                System.Xml.XmlNode fileByteNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "d", "");
                fileByteNode.InnerText = Convert.ToBase64String(GetImgXml());
                sParam += fileByteNode.InnerText;
                fileNode.AppendChild(fileNameNode);
                fileNode.AppendChild(fileByteNode);
                rootNode.AppendChild(fileNode);
            }

            for (int i = 0; i < cImgWrite.Count; i++)
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                cImgWrite[i].saveImage.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                Byte[] bytes = ms.ToArray();

                System.Xml.XmlNode fileNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "f", "");
                System.Xml.XmlNode fileNameNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "n", "");
                fileNameNode.InnerText = System.IO.Path.Combine(sFilePath, cImgWrite[i].sGuid + ".jpg");
                sParam += fileNameNode.InnerText;
                System.Xml.XmlNode fileByteNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "d", "");
                fileByteNode.InnerText = Convert.ToBase64String(bytes);
                sParam += fileByteNode.InnerText;
                fileNode.AppendChild(fileNameNode);
                fileNode.AppendChild(fileByteNode);
                rootNode.AppendChild(fileNode);
            }

            //加密授权跟目录
            string key = "00000000000000000000000000000000";
            // Two hex digits per byte, so the key array is half the string's length.
            byte[] keyBytes = new byte[key.Length / 2];
            for (int i = 0; i < keyBytes.Length; i++)
            {
                keyBytes[i] = byte.Parse(key.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
            }
            System.Security.Cryptography.HMACMD5 hmac = new System.Security.Cryptography.HMACMD5();
            hmac.Key = keyBytes;
            byte[] barrImage2 = System.Text.Encoding.UTF8.GetBytes(sParam);
            byte[] barrInfo = hmac.ComputeHash(barrImage2);

            //加密授权签名
            byte[] barrSign = BestRSA.NewRSAEncrypt(barrInfo);

            System.Xml.XmlNode signNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "s", "");
            signNode.InnerText = Convert.ToBase64String(barrSign);
            rootNode.AppendChild(signNode);

            doc.AppendChild(rootNode);

            System.Net.WebClient wc = new System.Net.WebClient();
            // Progress and completion come back through these handlers; the document is complete
            // before UploadDataAsync starts.
            wc.UploadProgressChanged += new System.Net.UploadProgressChangedEventHandler(wc_ProgressChanged);
            wc.UploadDataCompleted += new System.Net.UploadDataCompletedEventHandler(wc_UpDataComplete);

            Byte[] aRetBytes = System.Text.Encoding.UTF8.GetBytes(doc.OuterXml);
            wc.UploadDataAsync(new Uri(sPostUrl), aRetBytes);
        }

        private void wc_ProgressChanged(object sender, System.Net.UploadProgressChangedEventArgs e)
        {
            // Mirrors the WebClient's own percentage and byte counts in the status bar.
            tsPBar.Value = e.ProgressPercentage;
            tslblTotalProgress.Text = string.Format("百分比:{0}%,字节数:{1:N0}/{2:N0}", e.ProgressPercentage, e.BytesSent, e.TotalBytesToSend);
        }

        private void wc_UpDataComplete(object sender, System.Net.UploadDataCompletedEventArgs e)
        {
            // Only the exact reply "OK" counts as success; any other text is shown, and the form
            // closes either way.
            string sBuffer = System.Text.Encoding.UTF8.GetString(e.Result);
            if (sBuffer != "OK")
                MessageBox.Show("上传失败,原因:" + sBuffer);
            CloseForm();
        }

        /// <summary>
        /// Builds the index document: a WebImage root with one image element per cImgWrite entry,
        /// whose g attribute is the GUID plus ".jpg", in list order.
        /// </summary>
        private Byte[] GetImgXml()
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            System.Xml.XmlNode dec = doc.CreateNode(System.Xml.XmlNodeType.XmlDeclaration, "xml", "");
            dec.Value = "version=\"1.0\" encoding=\"GBK\"";
            doc.AppendChild(dec);
            System.Xml.XmlNode rootNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "WebImage", "");
            {                        
                for (int i = 0; i < cImgWrite.Count; i++)
                {
                    System.Xml.XmlNode xn = doc.CreateNode(System.Xml.XmlNodeType.Element, "image", "");
                    System.Xml.XmlElement xe = (System.Xml.XmlElement)xn;
                    xe.SetAttribute("g", cImgWrite[i].sGuid + ".jpg");
                    rootNode.AppendChild(xn);
                }
            }
            doc.AppendChild(rootNode);
            return System.Text.Encoding.UTF8.GetBytes(doc.OuterXml);
        }

		/// <summary>
		/// Runs on the worker thread. The index file is uploaded first as position 0, then each
		/// snapshot as a JPEG named after its GUID, at positions 1 to n. Any exception stops the
		/// loop, shows its message and enables the buttons again.
		/// </summary>
		private void ThreadUpImg()
		{
			try
			{
				SetLabel(tslblTotalProgress, "开始更新");
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                System.Xml.XmlNode dec = doc.CreateNode(System.Xml.XmlNodeType.XmlDeclaration, "xml", "");
                dec.Value = "version=\"1.0\" encoding=\"GBK\"";
                doc.AppendChild(dec);
                System.Xml.XmlNode rootNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "WebImage", "");
                {
                    for(int i=0;i < cImgWrite.Count;i++)
                    {
                        System.Xml.XmlNode xn = doc.CreateNode(System.Xml.XmlNodeType.Element, "image", "");
                        System.Xml.XmlElement xe = (System.Xml.XmlElement)xn;
                        xe.SetAttribute("g", cImgWrite[i].sGuid + ".jpg");
                        rootNode.AppendChild(xn);
                    }
                }
                doc.AppendChild(rootNode);

                Byte[] aRetBytes = System.Text.Encoding.UTF8.GetBytes(doc.OuterXml);

                // The index is sent first, so it lists every file before the images themselves
                // arrive.
                UpFile(aRetBytes, System.IO.Path.Combine(sFilePath, sSvrFileName), 0);
                for (int i = 0; i < cImgWrite.Count; i++)
                {
                    SetLabel(tslblTotalProgress, string.Format("总进度：{0}/{1}", i + 1, cImgWrite.Count));

                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                    // Each snapshot is JPEG-encoded into memory just before it is sent.
                    cImgWrite[i].saveImage.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    Byte[] bytes = ms.ToArray();

                    UpFile(bytes, System.IO.Path.Combine(sFilePath, cImgWrite[i].sGuid + ".jpg"), i + 1);
                }

                // The form closes only when every file has uploaded. On an exception the message
                // goes to the status bar and the buttons come back, to retry or to close.
                CloseForm();
            }
            catch (Exception ex)
            {
                SetLabel(tslblSingleProgress, ex.Message);
                // The controls belong to the UI thread, so they are enabled again through Invoke.
                this.Invoke((MethodInvoker)delegate
                {
                    btnCancel.Enabled = true;
                    btnCut.Enabled = true;
                    btnOK.Enabled = true;
                    lvCutPic.Enabled = true;
                });
            }
		}

        /// <summary>
        /// Sends one file in several requests, each body beginning with the 32 UTF-8 bytes of a
        /// fresh "N"-format GUID, then a command byte from Tools.CommandCollection, then the
        /// payload. Start carries the RSA-encrypted id, Content carries a raw chunk, and End
        /// carries the encrypted name and size from GetOverByte. Each reply is decoded as GB2312
        /// and must be exactly "1", otherwise an exception with the reply text aborts the file. One
        /// WebClient serves all requests and is disposed in finally.
        /// </summary>
        public void UpFile(Byte[] myByte, string sSaveFileName, int iTotalPos)
		{
            System.Net.WebClient wc = new System.Net.WebClient();
            try
            {
                {//上传文件
                    //获取网络连接随机数
                    string sRequestId = Guid.NewGuid().ToString("N");
                    byte[] barrRequestId = System.Text.Encoding.UTF8.GetBytes(sRequestId);
                    byte[] barrRequestIdCt = BestRSA.NewRSAEncrypt(barrRequestId);
                    byte[] barrTmp = new byte[barrRequestId.Length + 1 + barrRequestIdCt.Length];
                    Array.Copy(barrRequestId, 0, barrTmp, 0, barrRequestId.Length);
                    barrTmp[barrRequestId.Length] = (byte)Tools.CommandCollection.Start;
                    Array.Copy(barrRequestIdCt, 0, barrTmp, barrRequestId.Length + 1, barrRequestIdCt.Length);

                    //将随机数发送至服务器
                    byte[] barrBack = wc.UploadData(sPostUrl, barrTmp);
                    string strBack = System.Text.Encoding.GetEncoding("gb2312").GetString(barrBack);
                    if (strBack != "1")
                    {
                        throw new System.Exception(strBack);
                    }

                    MemoryStream inputStream;
                    long lTotalSize;
                    inputStream = new MemoryStream(myByte);
                    lTotalSize = inputStream.Length;

                    // The chunk size adapts: it starts at 1024, then becomes the bytes per second
                    // of the last chunk divided by 20, capped at 1 MiB and floored at 1024.
                    // Example: 1024 bytes in 0.01 s give 102400/20 = 5120. A chunk timed at zero
                    // seconds doubles the size instead.
                    int iBufferSize = 1024;
                    byte[] content = new byte[iBufferSize];
                    int count = inputStream.Read(content, 0, content.Length);
                    double dbTolTime = 0;
                    long iReadSize = 0;
                    while (count > 0)
                    {
                        DateTime dtBegin = System.DateTime.Now;

                        byte[] barrInfo2 = new byte[count + barrRequestId.Length + 1];
                        Array.Copy(barrRequestId, 0, barrInfo2, 0, barrRequestId.Length);
                        barrInfo2[barrRequestId.Length] = (byte)Tools.CommandCollection.Content;
                        Array.Copy(content, 0, barrInfo2, barrRequestId.Length + 1, count);

                        //发送上传请求
                        barrBack = wc.UploadData(sPostUrl, barrInfo2);
                        strBack = System.Text.Encoding.GetEncoding("gb2312").GetString(barrBack);
                        if (strBack != "1")
                        {
                            throw new System.Exception(strBack);
                        }

                        TimeSpan tstmp = System.DateTime.Now.Subtract(dtBegin);
                        dbTolTime += tstmp.TotalSeconds;
                        iReadSize += count;

                        // The speed is in KB/s for the last chunk only; it stays 0 when that chunk
                        // took no measurable time.
                        decimal ulSpeed = 0;
                        if (tstmp.TotalSeconds > 0)
                            ulSpeed = Convert.ToDecimal(count / 1024.0 / tstmp.TotalSeconds);

                        // Example: 5120 of 20480 bytes read gives 25.00%.
                        decimal ulPercentage = Convert.ToDecimal(iReadSize) * 100 / Convert.ToDecimal(lTotalSize);
                        string strLongestTime = "00:00:00";
                        if (ulSpeed == 0)
                            strLongestTime = "--:--:--";
                        else
                        {
                            // Remaining kilobytes use integer division: 100000 bytes left gives
                            // 97, and at 50 KB/s that is 1.94 s, rounded to 2 by Convert.ToInt32.
                            decimal iTime = Convert.ToDecimal((lTotalSize - iReadSize) / 1024) / ulSpeed;
                            TimeSpan tts = new TimeSpan(0, 0, Convert.ToInt32(iTime));
                            strLongestTime = string.Format("{0}:{1:0.00}:{2:00}", tts.TotalHours, tts.Minutes, tts.Seconds);
                        }

                        // {4} is iTotalPos: 0 for the index file, 1 and up for the images.
                        SetLabel(tslblSingleProgress,
                            string.Format("文件:{4},进度{0:0.00}%,{1}/{2},速度:{3:#.##0}KB/s", ulPercentage, iReadSize, lTotalSize, ulSpeed, iTotalPos)
                        );
                        SetPBar(tsPBar, Convert.ToInt32(ulPercentage), 100);

                        double dbCount = -1;
                        if (tstmp.TotalSeconds > 0)
                        {
                            dbCount = count / tstmp.TotalSeconds / 20;
                            if (dbCount > 1024 * 1024)
                                iBufferSize = 1024 * 1024;
                            else
                                iBufferSize = Convert.ToInt32(dbCount);
                        }
                        else
                        {
                            iBufferSize = iBufferSize * 2;
                            if (iBufferSize > 1024 * 1024)
                                iBufferSize = 1024 * 1024;
                        }
                        if (iBufferSize < 1024)
                            iBufferSize = 1024;

                        content = new byte[iBufferSize];
                        count = inputStream.Read(content, 0, content.Length);
                    }
                    // All chunks are sent; the End request tells the server the file is complete.
                    inputStream.Close();

                    {//完成文件传输动作
                        byte[] byOverInfo = GetOverByte(sSaveFileName, lTotalSize);

                        //99加密
                        byte[] barrInfo2 = new byte[barrRequestId.Length + 1 + byOverInfo.Length];
                        Array.Copy(barrRequestId, 0, barrInfo2, 0, barrRequestId.Length);
                        barrInfo2[barrRequestId.Length] = (byte)Tools.CommandCollection.End;
                        Array.Copy(byOverInfo, 0, barrInfo2, barrRequestId.Length + 1, byOverInfo.Length);

                        //发送上传请求
                        barrBack = wc.UploadData(sPostUrl, barrInfo2);
                        strBack = System.Text.Encoding.GetEncoding("gb2312").GetString(barrBack);
                        if (strBack != "1")
                        {
                            throw new System.Exception(strBack);
                        }
                    }
                }
            }
            finally
            {
                wc.Dispose();
            }
		}

        /// <summary>
        /// 获取完成时的字节信息
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        private Byte[] GetOverByte(string sFileName, Int64 lFileSize)
        {
            // Builds a BSUF root holding one FI element with FileName and FileSize attributes and
            // returns its UTF-8 bytes encrypted by BestRSA.NewRSAEncrypt. FileSize is the stream
            // length, which equals the total bytes sent in the Content requests.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            System.Xml.XmlNode dec = doc.CreateNode(System.Xml.XmlNodeType.XmlDeclaration, "xml", "");
            dec.Value = "version=\"1.0\" encoding=\"GBK\"";
            doc.AppendChild(dec);
            System.Xml.XmlNode rootNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "BSUF", "");
            {
                System.Xml.XmlNode fileNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "FI", "");
                System.Xml.XmlElement xe = (System.Xml.XmlElement)fileNode;
                xe.SetAttribute("FileName", sFileName);
                xe.SetAttribute("FileSize", lFileSize.ToString());
                rootNode.AppendChild(fileNode);
            }
            doc.AppendChild(rootNode);
            return BestRSA.NewRSAEncrypt(System.Text.Encoding.UTF8.GetBytes(doc.OuterXml));
        }

		private void SetLabel(ToolStripLabel lbl, string s)
		{
            // Invoke is synchronous, so the worker waits until the UI thread has set the text.
            this.Invoke((MethodInvoker)delegate
            {
                lbl.Text = s;
            });
		}

		private void SetPBar(ToolStripProgressBar pBar, int iCurr, int iMax)
		{
            this.Invoke((MethodInvoker)delegate
            {
                // Maximum is set before Value, because a Value above Maximum throws.
                pBar.Maximum = iMax;
                pBar.Value = iCurr;
            });
		}

		//关闭窗体
		private void CloseForm()
		{
            // Running through Invoke lets the worker thread close the form too. The timer stops
            // before Pick.Stop, so no tick grabs from a stopped source.
            this.Invoke((MethodInvoker)delegate
            {
                timer1.Enabled = false;
                bTimerRun = false;
                pick.Stop();
                this.Close();
            });
		}

        /// <summary>
        /// btnCancel is also the form's CancelButton, so Esc closes the form as well.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            CloseForm();
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container, which owns timer1, cMenuStrip and imgList.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Settings the code relies on: timer1 ticks every 50 ms, pictureBox1
        /// stretches its image, nudPicSize steps by 10 from 30 to the default maximum of 100,
        /// lvCutPic allows drops and single selection, and the form has KeyPreview on so
        /// FormCam_KeyDown sees F8.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.nudPicSize = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCut = new System.Windows.Forms.Button();
            this.cbxFilp = new System.Windows.Forms.ComboBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pnlPic = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabcALL = new System.Windows.Forms.TabControl();
            this.tpCut = new System.Windows.Forms.TabPage();
            this.tpPic = new System.Windows.Forms.TabPage();
            this.picPreview = new System.Windows.Forms.PictureBox();
            this.lvCutPic = new System.Windows.Forms.ListView();
            this.cMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiLeft = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRight = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDel = new System.Windows.Forms.ToolStripMenuItem();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsPBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tslblSingleProgress = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslblTotalProgress = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPicSize)).BeginInit();
            this.pnlPic.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabcALL.SuspendLayout();
            this.tpCut.SuspendLayout();
            this.tpPic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
            this.cMenuStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPreview
            // 
            this.panelPreview.Location = new System.Drawing.Point(708, 0);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(1, 1);
            this.panelPreview.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(147, 40);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(212, 287);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.nudPicSize);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btnCut);
            this.panel1.Controls.Add(this.panelPreview);
            this.panel1.Controls.Add(this.cbxFilp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 401);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(793, 47);
            this.panel1.TabIndex = 7;
            // 
            // nudPicSize
            // 
            this.nudPicSize.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudPicSize.Location = new System.Drawing.Point(263, 11);
            this.nudPicSize.Minimum = new decimal(new int[] { 30, 0, 0, 0 });
            this.nudPicSize.Name = "nudPicSize";
            this.nudPicSize.Size = new System.Drawing.Size(51, 21);
            this.nudPicSize.TabIndex = 13;
            this.nudPicSize.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(204, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 12;
            this.label2.Text = "图片质量";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(584, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "放弃退出";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(442, 10);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "保存图片";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "采集图片旋转";
            // 
            // btnCut
            // 
            this.btnCut.Location = new System.Drawing.Point(354, 10);
            this.btnCut.Name = "btnCut";
            this.btnCut.Size = new System.Drawing.Size(75, 23);
            this.btnCut.TabIndex = 7;
            this.btnCut.Text = "拍摄(F8)";
            this.btnCut.UseVisualStyleBackColor = true;
            this.btnCut.Click += new System.EventHandler(this.btnCut_Click);
            // 
            // cbxFilp
            // 
            this.cbxFilp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFilp.FormattingEnabled = true;
            this.cbxFilp.Items.AddRange(new object[] {
            "0°",
            "90°",
            "180°",
            "270°"});
            this.cbxFilp.Location = new System.Drawing.Point(103, 11);
            this.cbxFilp.Name = "cbxFilp";
            this.cbxFilp.Size = new System.Drawing.Size(95, 20);
            this.cbxFilp.TabIndex = 5;
            // 
            // timer1
            // 
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pnlPic
            // 
            this.pnlPic.Controls.Add(this.pictureBox1);
            this.pnlPic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPic.Location = new System.Drawing.Point(3, 3);
            this.pnlPic.Name = "pnlPic";
            this.pnlPic.Size = new System.Drawing.Size(578, 370);
            this.pnlPic.TabIndex = 9;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabcALL);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvCutPic);
            this.splitContainer1.Size = new System.Drawing.Size(793, 401);
            this.splitContainer1.SplitterDistance = 592;
            this.splitContainer1.TabIndex = 10;
            // 
            // tabcALL
            // 
            this.tabcALL.Controls.Add(this.tpCut);
            this.tabcALL.Controls.Add(this.tpPic);
            this.tabcALL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabcALL.Location = new System.Drawing.Point(0, 0);
            this.tabcALL.Name = "tabcALL";
            this.tabcALL.SelectedIndex = 0;
            this.tabcALL.Size = new System.Drawing.Size(592, 401);
            this.tabcALL.TabIndex = 10;
            // 
            // tpCut
            // 
            this.tpCut.Controls.Add(this.pnlPic);
            this.tpCut.Location = new System.Drawing.Point(4, 21);
            this.tpCut.Name = "tpCut";
            this.tpCut.Padding = new System.Windows.Forms.Padding(3);
            this.tpCut.Size = new System.Drawing.Size(584, 376);
            this.tpCut.TabIndex = 0;
            this.tpCut.Text = "拍摄仪";
            this.tpCut.UseVisualStyleBackColor = true;
            // 
            // tpPic
            // 
            this.tpPic.AutoScroll = true;
            this.tpPic.Controls.Add(this.picPreview);
            this.tpPic.Location = new System.Drawing.Point(4, 21);
            this.tpPic.Name = "tpPic";
            this.tpPic.Padding = new System.Windows.Forms.Padding(3);
            this.tpPic.Size = new System.Drawing.Size(584, 376);
            this.tpPic.TabIndex = 1;
            this.tpPic.Text = "图片预览";
            this.tpPic.UseVisualStyleBackColor = true;
            // 
            // picPreview
            // 
            this.picPreview.Location = new System.Drawing.Point(0, 0);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new System.Drawing.Size(100, 50);
            this.picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picPreview.TabIndex = 0;
            this.picPreview.TabStop = false;
            // 
            // lvCutPic
            // 
            this.lvCutPic.AllowDrop = true;
            this.lvCutPic.ContextMenuStrip = this.cMenuStrip;
            this.lvCutPic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCutPic.LargeImageList = this.imgList;
            this.lvCutPic.Location = new System.Drawing.Point(0, 0);
            this.lvCutPic.MultiSelect = false;
            this.lvCutPic.Name = "lvCutPic";
            this.lvCutPic.Size = new System.Drawing.Size(197, 401);
            this.lvCutPic.TabIndex = 0;
            this.lvCutPic.UseCompatibleStateImageBehavior = false;
            this.lvCutPic.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvCutPic_MouseClick);
            this.lvCutPic.DoubleClick += new System.EventHandler(this.lvCutPic_DoubleClick);
            this.lvCutPic.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvCutPic_DragDrop);
            this.lvCutPic.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvCutPic_DragEnter);
            this.lvCutPic.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvCutPic_ItemDrag);
            this.lvCutPic.DragOver += new System.Windows.Forms.DragEventHandler(this.lvCutPic_DragOver);
            // 
            // cMenuStrip
            // 
            this.cMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiLeft,
            this.tsmiRight,
            this.toolStripSeparator1,
            this.tsmiDel});
            this.cMenuStrip.Name = "cMenuStrip";
            this.cMenuStrip.Size = new System.Drawing.Size(119, 76);
            // 
            // tsmiLeft
            // 
            this.tsmiLeft.Name = "tsmiLeft";
            this.tsmiLeft.Size = new System.Drawing.Size(118, 22);
            this.tsmiLeft.Text = "向左旋转";
            this.tsmiLeft.Click += new System.EventHandler(this.tsmiLeft_Click);
            // 
            // tsmiRight
            // 
            this.tsmiRight.Name = "tsmiRight";
            this.tsmiRight.Size = new System.Drawing.Size(118, 22);
            this.tsmiRight.Text = "向右旋转";
            this.tsmiRight.Click += new System.EventHandler(this.tsmiRight_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(115, 6);
            // 
            // tsmiDel
            // 
            this.tsmiDel.Name = "tsmiDel";
            this.tsmiDel.Size = new System.Drawing.Size(118, 22);
            this.tsmiDel.Text = "删除";
            this.tsmiDel.Click += new System.EventHandler(this.tsmiDel_Click);
            // 
            // imgList
            // 
            this.imgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgList.ImageSize = new System.Drawing.Size(128, 128);
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.tsPBar,
            this.tslblSingleProgress,
            this.tslblTotalProgress});
            this.statusStrip1.Location = new System.Drawing.Point(0, 448);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(793, 22);
            this.statusStrip1.TabIndex = 11;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(215, 17);
            this.toolStripStatusLabel1.Text = "操作提示:左键选择截取范围，右键取消";
            // 
            // tsPBar
            // 
            this.tsPBar.Name = "tsPBar";
            this.tsPBar.Size = new System.Drawing.Size(100, 16);
            // 
            // tslblSingleProgress
            // 
            this.tslblSingleProgress.Name = "tslblSingleProgress";
            this.tslblSingleProgress.Size = new System.Drawing.Size(119, 17);
            this.tslblSingleProgress.Text = "tslblSingleProgress";
            // 
            // tslblTotalProgress
            // 
            this.tslblTotalProgress.Name = "tslblTotalProgress";
            this.tslblTotalProgress.Size = new System.Drawing.Size(113, 17);
            this.tslblTotalProgress.Text = "tslblTotalProgress";
            // 
            // FormCam
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(793, 470);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "FormCam";
            this.Text = "拍摄仪-示例科技公司";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormCam_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormCam_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPicSize)).EndInit();
            this.pnlPic.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabcALL.ResumeLayout(false);
            this.tpCut.ResumeLayout(false);
            this.tpPic.ResumeLayout(false);
            this.tpPic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
            this.cMenuStrip.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cbxFilp;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Panel pnlPic;
        private System.Windows.Forms.Button btnCut;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView lvCutPic;
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.TabControl tabcALL;
        private System.Windows.Forms.TabPage tpCut;
        private System.Windows.Forms.TabPage tpPic;
        private System.Windows.Forms.ContextMenuStrip cMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmiDel;
        private System.Windows.Forms.PictureBox picPreview;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ToolStripMenuItem tsmiLeft;
        private System.Windows.Forms.ToolStripMenuItem tsmiRight;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar tsPBar;
        private System.Windows.Forms.ToolStripStatusLabel tslblSingleProgress;
        private System.Windows.Forms.ToolStripStatusLabel tslblTotalProgress;
        /// <summary>
        /// Percentage used by GetImages to scale each frame.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudPicSize;
        private System.Windows.Forms.Label label2;
	}
}
