// Stand-in for BridgeX86Server, the other host's client (WCF) of a separate 32-bit process that
// runs the maker's face detector; neither is here. This one detects in-process from the pixels:
// the image is scaled so that its longer side is at most workSize, pixels whose YCbCr colour lies
// in the common skin range are grouped into 4-connected regions, and every region that is large,
// solid and upright enough gives a face box (cut to at most 1.3 times its width, so a neck does not
// count), in the original image's pixels, largest first.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    internal sealed class BridgeX86Server
    {
        /// <summary>Most faces one detection gives back.</summary>
        private const int MAX_DETECT_NUM = 256;

        private static readonly object _lock = new object();
        private static BridgeX86Server _instance;

        /// <summary>
        /// The bridge client, made on first use (null where no bridge can be had).
        /// </summary>
        public static BridgeX86Server Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new BridgeX86Server();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Drops a faulted client; the next Instance makes a new one.
        /// </summary>
        public static void Abort()
        {
            lock (_lock)
            {
                _instance = null;
            }
        }

        /// <summary>
        /// Faces of an image file.
        /// </summary>
        /// <param name="fileName">画像ファイル</param>
        /// <param name="maxFaceSize">largest face side in pixels of the file (0: no limit)</param>
        /// <param name="detectMode">the detector's mode (this stand-in has a single one)</param>
        /// <param name="workSize">longer image side the detector works at</param>
        public List<FaceData> FaceDetectExecDetect(string fileName, int maxFaceSize, int detectMode, int workSize)
        {
            using (Bitmap src = new Bitmap(fileName))
            {
                double scale = Math.Min(1.0, (double)workSize / Math.Max(src.Width, src.Height));
                int w = Math.Max(1, (int)(src.Width * scale));
                int h = Math.Max(1, (int)(src.Height * scale));
                bool[] skin = SkinMask(src, w, h);

                List<Rectangle> boxes = new List<Rectangle>();
                int minSide = Math.Max(8, Math.Min(w, h) / 20);
                int[] stack = new int[w * h];
                for (int start = 0; start < skin.Length; start++)
                {
                    if (!skin[start])
                    {
                        continue;
                    }
                    // 4-connected region from start; visited pixels are cleared from the mask.
                    int left = w, top = h, right = -1, bottom = -1, count = 0, sp = 0;
                    stack[sp++] = start;
                    skin[start] = false;
                    while (sp > 0)
                    {
                        int p = stack[--sp];
                        int x = p % w, y = p / w;
                        count++;
                        left = Math.Min(left, x); right = Math.Max(right, x);
                        top = Math.Min(top, y); bottom = Math.Max(bottom, y);
                        if (x > 0 && skin[p - 1]) { skin[p - 1] = false; stack[sp++] = p - 1; }
                        if (x < w - 1 && skin[p + 1]) { skin[p + 1] = false; stack[sp++] = p + 1; }
                        if (y > 0 && skin[p - w]) { skin[p - w] = false; stack[sp++] = p - w; }
                        if (y < h - 1 && skin[p + w]) { skin[p + w] = false; stack[sp++] = p + w; }
                    }
                    int bw = right - left + 1, bh = bottom - top + 1;
                    bool upright = bh >= bw * 0.8 && bh <= bw * 2.2;
                    if (bw >= minSide && bh >= minSide && upright && count >= bw * bh * 0.45)
                    {
                        boxes.Add(new Rectangle(left, top, bw, Math.Min(bh, (int)(bw * 1.3))));
                    }
                }

                boxes.Sort((a, b) => (b.Width * b.Height).CompareTo(a.Width * a.Height));
                List<FaceData> faces = new List<FaceData>();
                foreach (Rectangle box in boxes)
                {
                    FaceData face = new FaceData((int)(box.X / scale), (int)(box.Y / scale),
                        (int)(box.Width / scale), (int)(box.Height / scale));
                    if (maxFaceSize > 0 && Math.Max(face.W, face.H) > maxFaceSize)
                    {
                        continue;
                    }
                    faces.Add(face);
                    if (faces.Count >= MAX_DETECT_NUM)
                    {
                        break;
                    }
                }
                return faces;
            }
        }

        /// <summary>
        /// Skin pixels of the image scaled to w x h: Cb 77-127, Cr 133-173 and not dark.
        /// </summary>
        private static bool[] SkinMask(Bitmap src, int w, int h)
        {
            using (Bitmap work = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(work))
                {
                    g.DrawImage(src, 0, 0, w, h);
                }
                BitmapData data = work.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                byte[] bytes = new byte[data.Stride * h];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                work.UnlockBits(data);

                bool[] mask = new bool[w * h];
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        int i = y * data.Stride + x * 3;
                        double b = bytes[i], g = bytes[i + 1], r = bytes[i + 2];
                        double lum = 0.299 * r + 0.587 * g + 0.114 * b;
                        double cb = 128 - 0.168736 * r - 0.331264 * g + 0.5 * b;
                        double cr = 128 + 0.5 * r - 0.418688 * g - 0.081312 * b;
                        mask[y * w + x] = lum > 40 && cb >= 77 && cb <= 127 && cr >= 133 && cr <= 173;
                    }
                }
                return mask;
            }
        }
    }
}
