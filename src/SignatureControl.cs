/*
 * Lets a user draw a signature with the mouse and shows a stored one, all drawn onto an off-screen
 * bitmap loaded from an image file. A mouse press starts a stroke. Each move while drawing adds a
 * point, draws a segment on the bitmap and invalidates the control. Releasing the button stores
 * the stroke as a Point[] in _lines and raises SignatureUpdate. OnPaint copies the bitmap to the
 * screen. ShowSignature parses the point text (strokes split by '|', points by '*', coordinates
 * by ',') and draws it onto a freshly loaded bitmap, when a signature is loaded, a stroke ends or
 * the bitmap no longer fits the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace Selmerix.DiveAssistant
{
    public class SignatureControl : Control
    {
        /// <summary>
        /// Raised once per finished stroke, on mouse up, never during movement.
        /// </summary>
        public event EventHandler SignatureUpdate;

        /// <summary>
        /// The background image plus whatever has been drawn on it; InitMemoryBitmap replaces it as
        /// a whole, which discards earlier drawing.
        /// </summary>
        private Bitmap _bmp;
        /// <summary>
        /// Draws onto _bmp, so it is recreated every time _bmp is.
        /// </summary>
        private Graphics _graphics;
        private Pen _pen;

        /// <summary>
        /// The string last passed to LoadSignature, plus the finished strokes; ShowSignature draws it.
        /// </summary>
        private string strSignature;

        // All of the lines that we have drawn so far.
        private ArrayList _lines;

        // The points that make up the line that we're currently 
        // drawing. When the user is done drawing, this line
        // gets added to the _lines ArrayList.
        private ArrayList _points;

        // The last mouse position during the paint operation.
        private Point _lastPoint;

        // Whether or not we're  currently tracking mouse movements
        // for drawing a line.
        private bool _collectPoints;

        public SignatureControl()
        {
            _lines = new ArrayList();
            _points = new ArrayList();
            _pen = new Pen(Color.Black);
        }

        /// <summary>
        /// The strokes as the stored point text: the loaded signature plus every finished stroke.
        /// </summary>
        public string Signature
        {
            get { return strSignature; }
        }

        /// <summary>
        /// Returns the live list, not a copy; each element is a Point[] for one stroke.
        /// </summary>
        public ArrayList Lines
        {
            get { return _lines; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The bitmap is rebuilt, with the strokes, only when it is missing or its size differs
            // from the control's, so a stroke being drawn stays on it.
            CreateGdiObjects();

            // Draws the image to the screen.
            e.Graphics.DrawImage(_bmp, 0, 0);
        }

        /// <summary>
        /// Left empty to skip the default background erase; the bitmap drawn in OnPaint covers the
        /// area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Don't interfere with backgroud painting
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        
            // The flag stops a second button press from restarting a stroke that is already in
            // progress.
            if (!_collectPoints)
            {
                // Just became true, so reset our last point and 
                // _points arraylist
                _collectPoints = true;
                _lastPoint.X = e.X;
                _lastPoint.Y = e.Y;
                _points.Clear();
                _points.Add(_lastPoint);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (_collectPoints)
            {
                _collectPoints = false;

                // Add the points that we've collected to this line.
                Point[] line = new Point[_points.Count];
                for (int i = 0; i < _points.Count; i++)
                {
                    Point pt = (Point)_points[i];
                    line[i].X = pt.X;
                    line[i].Y = pt.Y;
                }

                _lines.Add(line);

                // The stroke joins the point text, so it is stored, and drawn at once and on
                // every paint.
                string stroke = "";
                foreach (Point pt in line)
                    stroke += (stroke == "" ? "" : "*") + pt.X + "," + pt.Y;
                strSignature = (strSignature == null || strSignature == "") ? stroke : strSignature + "|" + stroke;
                ShowSignature();
                Invalidate();

                // Clear our points array for the next line.
                _points.Clear();
                RaiseSignatureUpdateEvent();
            }
        }

        public void LoadSignature(string sSig)
        {
            strSignature = sSig;
            ShowSignature();
        }

        /// <summary>
        /// Example: "10,10*12,11|5,5*6,8" gives two strokes, drawing 10,10→12,11 and 5,5→6,8. The
        /// first point of each stroke only seeds the previous coordinates, so a one-point stroke
        /// draws nothing. A bad number, a missing coordinate or a null string throws, and the catch
        /// ends the parse, leaving the strokes drawn before it.
        /// </summary>
        private void ShowSignature()
        {
            int i = 0;
            int x1 = 0;
            int y1 = 0;
            int x2 = 0;
            int y2 = 0;

            string[] temp1;
            string[] temp2;
            Point[] line;
            string sError;

            try
            {
                // Starts from a freshly loaded image every call, so drawing on the previous bitmap
                // is dropped.
                InitMemoryBitmap();
                _lines.Clear();

                // Split string into lines
                string[] arrayLines = strSignature.Split('|');

                foreach (string l in arrayLines)
                {
                    // Split each line into points
                    temp1 = l.Split('*');
                    line = new Point[temp1.Length];

                    for (i = 0; i < temp1.Length; i++)
                    {
                        // Split each point into an array of x,y
                        string temp11 = temp1[i];
                        temp2 = temp11.Split(',');

                        if (i == 0)
                        {
                            x1 = int.Parse(temp2[0]);
                            y1 = int.Parse(temp2[1]);
                            x2 = x1;
                            y2 = y1;
                            line[i].X = x1;
                            line[i].Y = y1;
                        }
                        else
                        {
                            x1 = x2;
                            y1 = y2;
                            x2 = int.Parse(temp2[0]);
                            y2 = int.Parse(temp2[1]);
                            line[i].X = x2;
                            line[i].Y = y2;

                            _graphics.DrawLine(_pen, x1, y1, x2, y2);
                        }
                    }
                    _lines.Add(line);
                }
            }

            catch (Exception e)
            {
                sError = e.ToString();
            }

          }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_collectPoints)
            {
                _points.Add(new Point(e.X, e.Y));
                // Draws straight onto the bitmap; Invalidate then makes OnPaint copy it to the
                // screen.
                _graphics.DrawLine(_pen, _lastPoint.X, _lastPoint.Y, e.X, e.Y);
                _lastPoint.X = e.X;
                _lastPoint.Y = e.Y;
                Invalidate();
            }
        }

        /// <summary>
        /// Empties the strokes and reloads the image, but strSignature is kept, so the next
        /// LoadSignature, stroke or resize draws it again.
        /// </summary>
        public void Clear()
        {
            _lines.Clear();
            InitMemoryBitmap();
            Invalidate();
        }

        private void CreateGdiObjects()
        {
            if (_bmp == null || _bmp.Width != this.Width || _bmp.Height != this.Height)
                ShowSignature();
        }

        public Bitmap LoadImage(string imageName)
        {
            // The path is the application folder's Images subfolder; the Bitmap constructor throws
            // if the file is missing.
            return new System.Drawing.Bitmap(formMain.appPath + @"/Images/" + imageName);
        }

        private void InitMemoryBitmap()
        {
            // Uses the fixed background file "sign here.png", stretched to the control, whose size
            // changes when the form scales to its font; a bitmap of another size is replaced on
            // every paint, which would drop what was drawn.
            _bmp = new Bitmap(LoadImage("sign here.png"), Width, Height);
            _graphics = Graphics.FromImage(_bmp);
        }

        private void RaiseSignatureUpdateEvent()
        {
            // The null check covers the case of no subscribers.
            if (SignatureUpdate != null)
                SignatureUpdate(this, EventArgs.Empty);
        }
    }
}
