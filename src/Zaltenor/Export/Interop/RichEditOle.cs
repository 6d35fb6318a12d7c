/*
 * Stands in for the RichEdit control's OLE interface (IRichEditOle, reached through
 * EM_GETOLEINTERFACE) and user32 SendMessage, which Mono's RichTextBox lacks. Each inserted
 * ExtDataObject is marked in the text by one object replacement character and its control is
 * shown as a child of the box at that character's position; GetObject reports the n-th object with
 * its character position, size (HIMETRIC) and user value, as the OLE interface does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaltenor.Export.PickControls;

namespace Zaltenor.Export.Interop
{
    public enum GETOBJECTOPTIONS
    {
        REO_GETOBJ_NO_INTERFACES = 0,
        REO_GETOBJ_POLEOBJ = 1,
        REO_GETOBJ_PSTG = 2,
        REO_GETOBJ_POLESITE = 4,
        REO_GETOBJ_ALL_INTERFACES = 7
    }

    /// <summary>What GetObject reports about one embedded object.</summary>
    public class REOBJECT
    {
        public int cp;
        public Size sizel;
        public int dwUser;
    }

    public interface IRichEditOle
    {
        int GetObjectCount();
        int GetObject(int iob, REOBJECT lpreobject, GETOBJECTOPTIONS flags);
    }

    /// <summary>An embedded chip: its control, its tag and its place in the text.</summary>
    public class ExtDataObject
    {
        private static readonly Dictionary<int, ExtDataObject> objects = new Dictionary<int, ExtDataObject>();
        private static int lastId = 0;

        internal REOBJECT _reoObject = new REOBJECT();

        public PickElement Control { get; set; }

        public object Tag { get; set; }

        internal int Id { get; private set; }

        public ExtDataObject()
        {
            lock (objects)
            {
                Id = ++lastId;
                objects[Id] = this;
            }
            _reoObject.dwUser = Id;
        }

        public static ExtDataObject GetObject(int dwUser)
        {
            lock (objects)
            {
                ExtDataObject obj;
                return objects.TryGetValue(dwUser, out obj) ? obj : null;
            }
        }
    }

    public class RichEditOle : IRichEditOle
    {
        public const char ObjectChar = '\uFFFC';

        private readonly RichTextBox box;
        private readonly List<ExtDataObject> inserted = new List<ExtDataObject>();

        public RichEditOle(RichTextBox box)
        {
            this.box = box;
            box.TextChanged += (s, e) => UpdateObjects();
        }

        public IRichEditOle IRichEditOle => this;

        /// <summary>The chips in text order, less those whose character was deleted.</summary>
        private List<ExtDataObject> Current()
        {
            string text = box.Text;
            int count = 0;
            foreach (char c in text)
                if (c == ObjectChar)
                    count++;
            // Characters keep the order of the chips; chips whose characters went away are dropped from the end.
            List<ExtDataObject> ordered = new List<ExtDataObject>(inserted);
            ordered.Sort((a, b) => a._reoObject.cp.CompareTo(b._reoObject.cp));
            while (ordered.Count > count)
            {
                ExtDataObject gone = ordered[ordered.Count - 1];
                ordered.RemoveAt(ordered.Count - 1);
                inserted.Remove(gone);
                if (gone.Control != null)
                    box.Controls.Remove(gone.Control);
            }
            int n = 0;
            for (int i = 0; i < text.Length && n < ordered.Count; i++)
                if (text[i] == ObjectChar)
                    ordered[n++]._reoObject.cp = i;
            return ordered;
        }

        public int GetObjectCount()
        {
            return Current().Count;
        }

        public int GetObject(int iob, REOBJECT lpreobject, GETOBJECTOPTIONS flags)
        {
            List<ExtDataObject> list = Current();
            if (iob < 0 || iob >= list.Count)
                return -1;
            REOBJECT r = list[iob]._reoObject;
            lpreobject.cp = r.cp;
            lpreobject.sizel = r.sizel;
            lpreobject.dwUser = r.dwUser;
            return 0;
        }

        public void InsertExtDataObjectAsControl(ExtDataObject obj)
        {
            if (obj.Tag == null && obj.Control != null)
                obj.Tag = obj.Control.Tag;
            int cp = box.SelectionStart;
            foreach (ExtDataObject o in inserted)
                if (o._reoObject.cp >= cp)
                    o._reoObject.cp++;
            obj._reoObject.cp = cp;
            if (obj.Control != null)
            {
                using (Graphics g = box.CreateGraphics())
                    obj._reoObject.sizel = new Size((int)(obj.Control.Width * 2540.0 / g.DpiX), (int)(obj.Control.Height * 2540.0 / g.DpiY));
            }
            inserted.Add(obj);
            box.SelectedText = ObjectChar.ToString();
            if (obj.Control != null)
                box.Controls.Add(obj.Control);
            UpdateObjects();
        }

        /// <summary>Moves each chip's control to its character.</summary>
        public void UpdateObjects()
        {
            foreach (ExtDataObject o in Current())
                if (o.Control != null)
                    o.Control.Location = box.GetPositionFromCharIndex(o._reoObject.cp);
        }

        /// <summary>user32 SendMessage: only WM_SETREDRAW is sent here, and redrawing needs nothing on this host.</summary>
        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return IntPtr.Zero;
        }
    }
}
