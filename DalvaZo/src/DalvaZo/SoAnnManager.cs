/*
 * Lets the user select, move, group, delete and restyle annotations drawn over a
 * RasterImageViewer, by routing the viewer's mouse, paint and transform events into an
 * AnnContainer. Bind with a viewer must run first: it creates the container sized to the image,
 * hooks the handlers, loads cursors and control-point styles, and hands each annotation tool read
 * from the file to the container. Mouse down decides between the active designer, shift-click
 * grouping, context menus, editing the hit object and starting a rubber-band selection. Mouse move
 * updates the cursor and either feeds the designer or grows the rubber band, and mouse up turns
 * the band into an edited object or a temporary group. StartEditing and EndEditDesigner share the
 * _designer, _editDesigner and _group state, and context menu items reach Delete, SelectAll,
 * rotate-point reset and the properties dialog through MenuOnClick.
 */
using Leadtools;
using Leadtools.Annotations;
using Leadtools.WinForms;
using NetManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace DalvaZo
{
    public class SoAnnManager
    {
        /// <summary>
        /// Tolerance passed to every container, object and control-point hit test and to the edit
        /// designer's buffers, so a press near an object, not only on it, still counts as a hit.
        /// </summary>
        private static readonly int _hitTestBuffer = 3;
        /// <summary>
        /// Stays null until the viewer overload of Bind creates it; the event handlers, cursor
        /// helpers and Can* properties check it and do nothing when it is null.
        /// </summary>
        public AnnContainer _container;
        private Leadtools.Annotations.AnnControlPoint _controlPoint;
        private AnnBrush _currentBrush;
        private AnnDesigner _currentDesigner;
        private AnnPen _currentPen;
        /// <summary>
        /// Designer that gets the first look at every mouse event; StartEditing sets it to the new
        /// edit designer and EndEditDesigner clears it together with _editDesigner.
        /// </summary>
        private AnnDesigner _designer;
        private AnnDrawDesigner _drawDesigner;
        /// <summary>
        /// Holds the same object as _designer while an edit is active; code that finds _designer to
        /// be an AnnEditDesigner reads EditObject from this field.
        /// </summary>
        private AnnEditDesigner _editDesigner;
        /// <summary>
        /// Temporary group built by shift-click, a rubber band or SelectAll; when it is the edited
        /// object, EndEditDesigner ungroups it, removes it from the container, disposes it and sets
        /// this to null.
        /// </summary>
        private AnnGroupObject _group;
        private AnnPen _groupEditFrameBackPen;
        private AnnPen _groupEditFrameForePen;
        private AnnPen _groupEditObjectPen;
        public ContextMenu ContextMenu;
        private Leadtools.Annotations.AnnControlPoint _rotateCenterControlPoint;
        private Cursor _rotateCenterCursor;
        private Leadtools.Annotations.AnnControlPoint _rotateGripperControlPoint;
        private Cursor _rotateGripperCursor;
        private AnnPen _rotateLinePen;
        /// <summary>
        /// Cursor the viewer showed before the current override; RestoreCursor puts it back and
        /// clears it.
        /// </summary>
        private Cursor _saveCursor;
        /// <summary>
        /// Band in viewer client coordinates, anchored at the press point; while dragging up or
        /// left its width or height goes negative.
        /// </summary>
        private Rectangle _selectingRectangle;
        private Cursor _selectRectangleCursor;
        private RasterImageViewer _viewer;



        private Cursor _controlPointCursor = Cursors.SizeAll;
        private Cursor _defaultCursor = Cursors.Arrow;
        private Cursor _moveObjectCursor = Cursors.Hand;

        /// <summary>
        /// Holding this key while clicking adds objects to or removes them from the temporary
        /// group; setting it to Keys.None turns multi-select off.
        /// </summary>
        private Keys _multiSelectModifierKey = Keys.Shift;

        /// <summary>
        /// True from the press that starts a rubber band until mouse up or CancelSelecting; during
        /// that time Cursor.Clip confines the pointer to the image area.
        /// </summary>
        private bool _selecting;
        private Cursor _selectObjectCursor = Cursors.Hand;
        /// <summary>
        /// Both Bind overloads set this to Design; Run only selects other branches in the mouse
        /// handlers and UpdateCursor.
        /// </summary>
        private AnnUserMode _userMode = AnnUserMode.Design;

        /// <summary>
        /// Steps are tried in order and each one that sets handled stops the rest: the active
        /// designer, clearing a leftover band, right-click on the edited object, shift-click group
        /// changes, editing the hit object, ending the edit on empty space, starting a band, and
        /// the general context menu.
        /// </summary>
        private void _viewer_MouseDown(object sender, MouseEventArgs e)
        {
            if (_container != null)
            {
                bool handled = false;
                if (_designer != null)
                {
                    AnnObject hitObject = _container.HitTest(new AnnPoint(e.X, e.Y), _hitTestBuffer);
                    // A press on an object other than the one being edited skips the designer so
                    // the code below can select that object; a press on empty space still reaches
                    // the designer, so control points lying outside the object's bounds can be
                    // grabbed.
                    if (hitObject != null && _designer is AnnEditDesigner && _editDesigner.EditObject != hitObject)
                    {
                        handled = false;
                    }
                    else
                    {
                        handled = _designer.MouseDown(e);
                    }
                }

                //New annotation
                if (!handled && _userMode == AnnUserMode.Run)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        AnnObject hitObject = _container.HitTest(new AnnPoint(e.X, e.Y), _hitTestBuffer);
                        if (hitObject != null && !hitObject.IsLocked)
                        {
                        }
                    }
                }


                else if (_userMode == AnnUserMode.Design)
                {
                    // A band still active from an earlier press is only cancelled by this press,
                    // which also erases its frame.
                    if (!handled && _selecting)
                    {
                        CancelSelecting();
                        handled = true;
                    }

                    object hitTestObject = null;
                    if (!handled)
                    {
                        AnnPoint testPoint = new AnnPoint(e.X, e.Y);
                        AnnObject hitObject = _container.HitTest(testPoint, _hitTestBuffer);
                        // try to hit test the control points of the designer
                        if (hitObject != null)
                        {
                            // The part of the object that was hit is passed on to StartEditing;
                            // when it stays null the designer's HitTestObject falls back to
                            // "Body".
                            hitTestObject = hitObject.HitTest(testPoint, _hitTestBuffer);
                        }
                        else if (_designer is AnnEditDesigner && e.Button == MouseButtons.Right &&
                                 HitTestDesignerControlPoints(_editDesigner, new AnnPoint(e.X, e.Y)) != -1)
                        {
                            // A right-click on empty space that lands on one of the editor's
                            // control points counts as a hit on the edited object, so its context
                            // menu opens.
                            hitObject = _editDesigner.EditObject;
                        }

                        // A right-click on the object being edited only opens the object menu; a
                        // right-click on any other object falls through and selects it first.
                        if (hitObject != null && _designer is AnnEditDesigner && e.Button == MouseButtons.Right &&
                            _editDesigner.EditObject == hitObject)
                        {
                            handled = true;
                            ShowObjectContextMenu(_viewer.PointToClient(Cursor.Position));
                        }

                        if (!handled && hitObject != null)
                        {
                            if (_multiSelectModifierKey != Keys.None &&
                                (Control.ModifierKeys & _multiSelectModifierKey) == _multiSelectModifierKey &&
                                _designer is AnnEditDesigner)
                            {
                                handled = true;
                                // Shift-clicking the temporary group takes the child under the
                                // pointer out of it and back into the container, e.g. a group of
                                // A, B and C becomes A and C with B on its own; a group down to
                                // its last child is left as it is.
                                if (hitObject == _group)
                                {
                                    // the user is hitting the group object
                                    // remove the group object
                                    if (_group.Objects.Count > 1 && !_group.IsLocked)
                                    {
                                        AnnObject obj = GetGroupHitTestObject(_group, testPoint, _hitTestBuffer);
                                        if (obj != null)
                                        {
                                            // The area before and after the change is repainted,
                                            // and End then Start rebuilds the designer's frame and
                                            // control points for the new set of children.
                                            Rectangle oldRect = EditInvalidRectangle();
                                            _group.Objects.Remove(obj);
                                            _container.Objects.Add(obj);
                                            Rectangle newRect = EditInvalidRectangle();
                                            _viewer.Invalidate(Rectangle.Union(oldRect, newRect));
                                            _editDesigner.End();
                                            _editDesigner.Start();
                                        }
                                    }
                                }
                                else if (_editDesigner.EditObject == _group)
                                {
                                    if (!_group.IsLocked)
                                    {
                                        Rectangle oldRect = EditInvalidRectangle();
                                        _container.Objects.Remove(hitObject);
                                        _group.Objects.Add(hitObject);
                                        Rectangle newRect = EditInvalidRectangle();
                                        _viewer.Invalidate(Rectangle.Union(oldRect, newRect));
                                        _editDesigner.End();
                                        _editDesigner.Start();
                                    }
                                }
                                else if (hitObject != _editDesigner.EditObject)
                                {
                                    // Shift-clicking a second object wraps it and the edited
                                    // object in a new temporary group. _group is replaced before
                                    // StartEditing, so the EndEditDesigner inside it compares
                                    // against the new group, finds a single edited object and does
                                    // not ungroup anything.
                                    _group = new AnnGroupObject();
                                    _container.Objects.Remove(_editDesigner.EditObject);
                                    _group.Objects.Add(_editDesigner.EditObject);
                                    _container.Objects.Remove(hitObject);
                                    _group.Objects.Add(hitObject);
                                    _group.Temporary = true;
                                    _container.Objects.Add(_group);
                                    StartEditing(_group, false, true, hitTestObject);
                                }
                            }
                            if (!handled)
                            {
                                handled = true;
                                // A plain click selects the object; a left press is then passed to
                                // the new designer so the same press can start a drag, and a right
                                // press opens the object menu instead.
                                StartEditing(hitObject, false, true, hitTestObject);
                                if (_editDesigner != null)
                                {
                                    if (e.Button == MouseButtons.Left)
                                    {
                                        _editDesigner.MouseDown(e);
                                    }
                                    else
                                    {
                                        ShowObjectContextMenu(_viewer.PointToClient(Cursor.Position));
                                    }
                                }
                            }
                        }
                    }
                    if (!handled && _designer is AnnEditDesigner)
                    {
                        // A press on empty space ends the edit, which also ungroups a temporary
                        // group.
                        EndEditDesigner(true);
                    }
                    if (!handled && e.Button == MouseButtons.Left)
                    {
                        CancelSelecting();

                        // A band can only start inside the visible part of the image; it begins
                        // with zero size, so DrawSelecting draws nothing until the mouse moves.
                        Rectangle rect = SelectClipCursorRectangle;
                        if (rect.Contains(e.X, e.Y))
                        {
                            UpdateCursor(true, e);

                            _selecting = true;
                            Cursor.Clip = _viewer.RectangleToScreen(rect);
                            _selectingRectangle = new Rectangle(e.X, e.Y, 0, 0);
                            DrawSelecting();
                            handled = true;
                        }
                    }

                    if (!handled && _designer is AnnDrawDesigner)
                    {
                        handled = true;
                    }

                    // A right-click that nothing else took opens the general menu rather than the
                    // object menu.
                    if (!handled && e.Button == MouseButtons.Right)
                    {
                        ShowContextMenu(_viewer.PointToClient(Cursor.Position));
                    }
                }
            }
        }

        /// <summary>
        /// The cursor is refreshed on every move; in Design mode the band only grows when no
        /// designer is active, which holds after a band starts because the press ended any edit
        /// first.
        /// </summary>
        private void _viewer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_container != null)
            {
                if (_userMode == AnnUserMode.Run)
                {
                    bool handled = false;
                    if (_designer != null)
                    {
                        handled = _designer.MouseMove(e);
                    }
                    if (!handled)
                    {
                        UpdateCursor(false, e);
                    }
                }
                else if (_userMode == AnnUserMode.Design)
                {
                    UpdateCursor(_selecting, e);
                    if (_designer != null)
                    {
                        _designer.MouseMove(e);
                    }
                    else if (_selecting)
                    {
                        // The frame is drawn reversibly, so drawing the old band a second time
                        // erases it before the new one is drawn; e.g. anchor (10,10) and pointer
                        // (50,40) give a 40 by 30 band, while a pointer at (5,5) gives width and
                        // height of -5.
                        DrawSelecting();
                        _selectingRectangle = Rectangle.FromLTRB(_selectingRectangle.Left, _selectingRectangle.Top, e.X, e.Y);
                        DrawSelecting();
                    }
                }
            }
        }

        /// <summary>
        /// The designer gets the release first; otherwise a finished rubber band becomes the new
        /// selection.
        /// </summary>
        private void _viewer_MouseUp(object sender, MouseEventArgs e)
        {
            if (_container != null)
            {
                bool handled = false;
                if (_designer != null)
                {
                    handled = _designer.MouseUp(e);
                }

                if (!handled && _userMode == AnnUserMode.Design && _selecting)
                {
                    // The band is normalised before the containment test, and it is read before
                    // CancelSelecting, which needs the last drawn band to erase its frame.
                    Rectangle rect = AnnUtils.FixRectangle(_selectingRectangle);
                    CancelSelecting();
                    // Hits are gathered into a list first because the grouping loop removes
                    // objects from the container, which must not happen while the container's own
                    // collection is being enumerated.
                    var objectsToGroup = new ArrayList();

                    // enumerate the objects inside the selection
                    foreach (AnnObject obj in _container.Objects)
                    {
                        // Only objects whose whole invalid rectangle lies inside the band are
                        // taken; objects the band only partly covers are left out.
                        if (rect.Contains(obj.InvalidRectangle))
                        {
                            objectsToGroup.Add(obj);
                        }
                    }

                    AnnObject newObject = null;
                    // put the selection into a group object
                    if (objectsToGroup.Count > 0)
                    {
                        // One enclosed object is edited directly, two or more are moved into a new
                        // temporary group, and an empty band selects nothing.
                        if (objectsToGroup.Count == 1)
                        {
                            newObject = objectsToGroup[0] as AnnObject;
                        }
                        else
                        {
                            _group = new AnnGroupObject();
                            foreach (object obj in objectsToGroup)
                            {
                                AnnObject gobj = (AnnObject)obj;
                                _container.Objects.Remove(gobj);
                                _group.Objects.Add(gobj);
                            }
                            _group.Temporary = true;
                            _container.Objects.Add(_group);
                            newObject = _group;
                        }
                        if (newObject != null)
                        {
                            StartEditing(newObject, false, true, null);
                        }
                    }
                }
            }
        }

        private void _viewer_PostImagePaint(object sender, PaintEventArgs e)
        {
            if (_container != null)
            {
                // Annotations are drawn after the image on every paint, so the Invalidate calls
                // made after edits are what show changes on screen.
                _container.Draw(e.Graphics);
            }
        }

        private void _viewer_TransformChanged(object sender, EventArgs e)
        {
            if (_container != null)
            {
                // The container follows the viewer's zoom and scroll so that client-coordinate
                // mouse positions match object positions in hit tests and drawing.
                _container.Transform = _viewer.Transform.Clone();
            }
        }

        /// <summary>
        /// Bind the document's annotations to the given container
        /// </summary>
        /// <param name="container">The annotation container to draw into</param>
        /// <param name="Doc">The document whose annotation file is read</param>
        public void Bind(ref AnnContainer container, cDoc Doc)
        {
            // This overload hooks no events and creates no container; it resets the default pen,
            // brush and control-point styles and passes every tool read from the document's
            // annotation file to the given container.
            InitAnnotationUI();
            ImageAnn ia = new ImageAnn();
            ia.Doc = Doc;
            List<AnnotationTool> Annotations = new List<AnnotationTool>();
            // When the file does not exist the list stays empty and no tool is bound.
            if (File.Exists(Doc.ABSAnnLocation))
                //Read annotation file
                ia.ReadInAnnotations(Annotations, Doc.ABSAnnLocation);

            //Draw annotations
            foreach (IAnnTool tool in Annotations)
            {
                tool.Bind(ref container);
            }
            this._userMode = AnnUserMode.Design;
            
        }



        /// <summary>
        /// 绑定新的CAD Container 和绘画动作
        /// </summary>
        /// <param name="viewer">当前图像视图界面</param>
        /// <param name="AnnFileName">CAD文件路径</param>
        public void Bind(ref RasterImageViewer viewer, string AnnFileName)
        {
            _viewer = viewer;

            _container = new AnnContainer();
            // The container covers the whole image in pixels, and its unit converter uses the
            // viewer's screen DPI; the Graphics is disposed as soon as the DPI has been read.
            _container.Bounds = new AnnRectangle(0, 0, _viewer.ImageSize.Width, _viewer.ImageSize.Height, AnnUnit.Pixel);
            using (Graphics g = _viewer.CreateGraphics())
            {
                _container.UnitConverter = new AnnUnitConverter(g.DpiX, g.DpiY);
            }

            // Each call adds the handlers again, so binding the same viewer twice makes every
            // event run its handler twice.
            _viewer.MouseDown += _viewer_MouseDown;
            _viewer.MouseUp += _viewer_MouseUp;
            _viewer.MouseMove += _viewer_MouseMove;
            _viewer.PostImagePaint += _viewer_PostImagePaint;
            _viewer.TransformChanged += _viewer_TransformChanged;
            // Cursors and control-point styles must exist before the first mouse event, since
            // UpdateCursor and StartEditing read them.
            InitCursors();
            InitAnnotationUI();
            ImageAnn ia = new ImageAnn();

            List<AnnotationTool> Annotations = new List<AnnotationTool>();
            if (File.Exists(AnnFileName))
                ia.ReadInAnnotations(Annotations, AnnFileName);

            //Draw annotations
            foreach (IAnnTool tool in Annotations)
            {
                tool.Bind(ref _container);
            }
            _userMode = AnnUserMode.Design;
        }
        /// <summary>
        /// Does nothing unless a band is active; it releases the pointer clip and redraws the last
        /// band to erase it, leaving _selectingRectangle unchanged.
        /// </summary>
        private void CancelSelecting()
        {
            if (_selecting)
            {
                Cursor.Clip = Rectangle.Empty;
                DrawSelecting();
                _selecting = false;
            }
        }

        /// <summary>
        /// Groups are walked recursively so every nested leaf object gets the pen and brush; a leaf
        /// that does not support one of them keeps its own.
        /// </summary>
        private void ChangeObjectProperties(AnnObject annObject, AnnPen annPen, AnnBrush annBrush)
        {
            if (annObject != null)
            {
                // get all the objects that belong to the group recursivly and change their attributes
                if (annObject is AnnGroupObject)
                {
                    AnnGroupObject group = annObject as AnnGroupObject;
                    foreach (AnnObject obj in group.Objects)
                    {
                        ChangeObjectProperties(obj, annPen, annBrush);
                    }
                }
                else
                {
                    if (annObject.SupportsPen)
                    {
                        annObject.Pen = annPen;
                    }
                    if (annObject.SupportsBrush)
                    {
                        annObject.Brush = annBrush;
                    }
                }
            }
        }

        /// <summary>
        /// 创建编辑动作
        /// </summary>
        /// <param name="annObject"></param>
        private AnnEditDesigner CreateEditDesigner(AnnObject annObject)
        {
            AnnEditDesigner editDesigner = null;
            if (annObject is AnnGroupObject)
            {
                // Group edit designer will create a group editing designer for the group and 
                // will create the right editing designers for each child in the group and take 
                // into account nested groups as well
                return new AnnNewGroupEditDesigner();
            }
            else if (annObject is AnnPolylineObject)
            {
                return new AnnPolylineEditDesigner();
            }
            else if (annObject is AnnEllipseObject)
            {
                return new AnnRectangleEditDesigner();
            }
            else if (annObject is AnnTextObject)
            {
                return new AnnRectangleEditDesigner();
            }
            else if (annObject is AnnRectangleObject)
            {
                return new AnnRectangleEditDesigner();
            }
            else if (annObject is AnnLineObject)
            {
                return new AnnLineEditDesigner();
            }
            else
            {
                if (annObject is AnnRectangleObject)
                {
                    editDesigner = new AnnRectangleEditDesigner();
                }
                return editDesigner;
            }
        }

        /// <summary>
        /// CanDelete makes sure an edit designer with an unlocked object exists before EditObject
        /// is read.
        /// </summary>
        public virtual void Delete()
        {
            if (_container != null && CanDelete)
            {
                AnnEditDesigner editDesigner = _designer as AnnEditDesigner;
                AnnObject editObject = editDesigner.EditObject;
                RasterCollection<AnnObject> objectsToDelete = new RasterCollection<AnnObject>();
                // If we are editing a group, only delete non protected objects and complete the rest
                if (editObject == _group)
                {
                    foreach (AnnObject child in _group.Objects)
                    {
                        if (!child.IsLocked)
                        {
                            objectsToDelete.Add(child);
                        }
                    }
                }
                else
                {
                    objectsToDelete.Add(editObject);
                }
                EndEditDesigner(false);

                foreach (AnnObject obj in objectsToDelete)
                {
                    // A nested group is emptied first so that locked objects inside it survive in
                    // the container instead of being disposed with it.
                    if (obj is AnnGroupObject)
                    {
                        // neet to delete all its children
                        DeleteGroupObjects(_container, obj as AnnGroupObject);
                    }
                    _container.Objects.Remove(obj);
                    obj.Dispose();
                }
                // The whole viewer is repainted because several objects of any size may have gone.
                _viewer.Invalidate();
            }
        }

        /// <summary>
        /// Always takes the first child until none are left, because each pass removes that child
        /// from the collection. Nested groups are emptied depth first; locked children are moved
        /// into the manager's _container and all others are disposed.
        /// </summary>
        private void DeleteGroupObjects(AnnContainer container, AnnGroupObject group)
        {
            while (group.Objects.Count > 0)
            {
                AnnObject obj = group.Objects[0];
                if (obj is AnnGroupObject)
                {
                    DeleteGroupObjects(container, obj as AnnGroupObject);
                }
                group.Objects.Remove(obj);
                if (obj.IsLocked)
                {
                    _container.Objects.Add(obj);
                }
                else
                {
                    obj.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws the band as a reversible frame in screen coordinates, so a second call with the
        /// same rectangle erases it; a band with zero width and zero height is skipped.
        /// </summary>
        private void DrawSelecting()
        {
            //only popup on a rectangle with a size
            if (_selectingRectangle.Width != 0 || _selectingRectangle.Height != 0)
            {
                ControlPaint.DrawReversibleFrame(_viewer.RectangleToScreen(_selectingRectangle), Color.Transparent, FrameStyle.Dashed);
            }
        }

        /// <summary>
        /// Covers both the object and the designer's editing frame, grown by one pixel on each side
        /// so edge pixels repaint, e.g. a union of (10,10,20,20) becomes (9,9,22,22). Needs an
        /// active _editDesigner.
        /// </summary>
        private Rectangle EditInvalidRectangle()
        {
            Rectangle rect = Rectangle.Union(_editDesigner.EditObject.InvalidRectangle,
                _editDesigner.EditObjectInvalidRectangle);
            rect.Inflate(1, 1);
            return rect;
        }

        private void EndEditDesigner(bool cancelUndo)
        {
            if (_editDesigner != null)
            {
                // Whether the edit object is the temporary group is checked before End runs, so
                // the group is only torn down after its designer has finished.
                bool group = false;
                if (_editDesigner.EditObject == _group)
                {
                    group = true;
                }
                if (_editDesigner.HasStarted)
                {
                    _editDesigner.End();
                }

                if (group)
                {
                    // The children are released with Ungroup before the group is removed and
                    // disposed, so only the temporary wrapper is destroyed.
                    _group.Ungroup();
                    _container.Objects.Remove(_group);
                    _group.Dispose();
                    _group = null;
                }
                _editDesigner = null;
                _designer = null;
                // Putting back the saved cursor keeps a move or control-point cursor from staying
                // on the viewer after the edit ends.
                RestoreCursor();
            }
        }

        /// <summary>
        /// Returns the first visible child, in collection order, that the point hits within the
        /// buffer, or null when none is hit.
        /// </summary>
        private AnnObject GetGroupHitTestObject(AnnGroupObject group, AnnPoint testPoint, int buffer)
        {
            foreach (AnnObject obj in group.Objects)
            {
                if (obj.Visible && obj.HitTest(testPoint, buffer) != null)
                {
                    return obj;
                }
            }
            return null;
        }

        /// <summary>
        /// Result codes are -1 for no hit, -2 for the rotate center point, -3 for the rotate
        /// gripper and 0 or more for the index of a hit resize control point. The gripper is tested
        /// after the center, so when both are hit -3 wins, and resize points are only tested while
        /// the result is still -1.
        /// </summary>
        private int HitTestDesignerControlPoints(AnnEditDesigner editDesigner, AnnPoint testPoint)
        {
            if (_container == null)
                return -1;

            int hitTestResult = -1;

            // Point locations come from the designer in logical units and are converted to
            // physical positions with the edited object's transform; the matrix is disposed in the
            // finally block even when a hit test throws.
            Matrix m = editDesigner.EditObject.PhysicalTransform;
            try
            {
                AnnTransformer transform = new AnnTransformer(_container.UnitConverter, m);

                AnnPoint hitPoint = transform.PointToPhysical(editDesigner.RotateCenterControlPointLocation);
                if (editDesigner.RotateCenterControlPoint != null &&
                    editDesigner.RotateCenterControlPoint.HitTest(testPoint, hitPoint, _container.UnitConverter,
                        _hitTestBuffer))
                {
                    hitTestResult = -2;
                }

                hitPoint = transform.PointToPhysical(editDesigner.RotateGripperControlPointLocation);
                if (editDesigner.RotateGripperControlPoint != null &&
                    editDesigner.RotateGripperControlPoint.HitTest(testPoint, hitPoint, _container.UnitConverter,
                        _hitTestBuffer))
                {
                    hitTestResult = -3;
                }

                AnnPoint[] hitPoints = editDesigner.GetControlPointsLocation();
                if (hitPoints != null && hitPoints.Length > 0)
                {
                    hitPoints = transform.PointToPhysical(hitPoints);
                }

                for (int i = 0; i < hitPoints.Length && hitTestResult == -1; i++)
                {
                    if (editDesigner.ControlPoints[i] != null &&
                        editDesigner.ControlPoints[i].HitTest(testPoint, hitPoints[i], _container.UnitConverter,
                            _hitTestBuffer))
                    {
                        hitTestResult = i;
                    }
                }
            }
            finally
            {
                if (m != null)
                    m.Dispose();
            }
            return hitTestResult;
        }

        /// <summary>
        /// 初始化Annotation中的Control.
        /// </summary>
        private void InitAnnotationUI()
        {
            // Red 1-pixel pen and white brush are the defaults shown for new or group properties
            // and replaced by the dialog when nothing is being edited.
            _currentPen = new AnnPen(Color.Red, new AnnLength(1, AnnUnit.Pixel));
            _currentBrush = new AnnSolidBrush(Color.White);

            // One 10 by 10 pixel control point instance is shared by every resize handle of every
            // edit designer, as StartEditing assigns it to each slot.
            AnnRectangleControlPoint controlPoint = new AnnRectangleControlPoint();
            controlPoint.Size = new AnnSize(10, 10, AnnUnit.Pixel);
            controlPoint.Pen = new AnnPen(Color.Black, new AnnLength(1, AnnUnit.Pixel));
            controlPoint.Brush = new AnnSolidBrush(Color.White);
            _controlPoint = controlPoint;

            AnnRectangleControlPoint centerControlPoint = new AnnDottedEllipseControlPoint();
            centerControlPoint.Size = new AnnSize(10, 10, AnnUnit.Pixel);
            centerControlPoint.Pen = new AnnPen(Color.Black, new AnnLength(1, AnnUnit.Pixel));
            centerControlPoint.Brush = new AnnSolidBrush(Color.LightGreen);
            _rotateCenterControlPoint = centerControlPoint;

            AnnRectangleControlPoint gripperControlPoint = new AnnEllipseControlPoint();
            gripperControlPoint.Size = new AnnSize(10, 10, AnnUnit.Pixel);
            gripperControlPoint.Pen = new AnnPen(Color.Black, new AnnLength(1, AnnUnit.Pixel));
            gripperControlPoint.Brush = new AnnSolidBrush(Color.LightGreen);
            _rotateGripperControlPoint = gripperControlPoint;

            // Group frames are drawn with a dashed green pen over a solid black pen, both 3 pixels
            // wide, and the group's members are outlined in blue.
            _groupEditFrameBackPen = new AnnPen(Color.Black, new AnnLength(3, AnnUnit.Pixel));
            _groupEditFrameForePen = new AnnPen(Color.LightGreen, new AnnLength(3, AnnUnit.Pixel));
            _groupEditFrameForePen.DashStyle = DashStyle.Dash;
            _groupEditObjectPen = new AnnPen(Color.Blue, new AnnLength(3, AnnUnit.Pixel));

            _rotateLinePen = new AnnPen(Color.LightGreen, new AnnLength(3, AnnUnit.Pixel));
        }

        /// <summary>
        /// The Cursor(Type, string) constructor loads each cursor from a resource embedded in this
        /// type's assembly, scoped to its namespace; the select cursor replaces the Hand default
        /// set on its field.
        /// </summary>
        private void InitCursors()
        {
            _rotateCenterCursor = new Cursor(this.GetType(), "Resources.Anchor.cur");
            _rotateGripperCursor = new Cursor(this.GetType(), "Resources.Rotate.cur");
            _selectRectangleCursor = new Cursor(this.GetType(), "Resources.SelectOutline.cur");
            _selectObjectCursor = new Cursor(this.GetType(), "Resources.Select.cur");
        }

        /// <summary>
        /// 鼠标右键菜单点击触发事件
        /// </summary>
        /// <param name="obj">按钮</param>
        /// <param name="ea">事件训息</param>
        private void MenuOnClick(object obj, EventArgs ea)
        {
            // The sender must be a MenuItemAnn; editObject stays null when nothing is being
            // edited, which Properties treats as editing the default pen and brush.
            var item = obj as MenuItemAnn;
            AnnObject editObject = null;
            if (_editDesigner != null)
            {
                editObject = _editDesigner.EditObject;
            }

            switch (item.Action)
            {
                case ContextMenuAnn.Action.Delete:
                    Delete();
                    break;
                case ContextMenuAnn.Action.ResetRotatePoints:
                    if (editObject != null)
                    {
                        editObject.ResetRotatePoints();
                        _viewer.Invalidate();
                    }
                    break;
                case ContextMenuAnn.Action.SelectAll:
                    SelectAll();
                    break;
                case ContextMenuAnn.Action.Properties:
                    ObjectProperties(editObject);
                    break;
            }
        }

        /// <summary>
        /// With no object or a group the dialog starts from the default pen and brush; otherwise it
        /// shows the object's own pen and brush where they are supported. Cancel changes nothing.
        /// OK applies the result recursively to the object, or stores it as the new defaults when
        /// there is no object.
        /// </summary>
        private void ObjectProperties(AnnObject annObject)
        {
            var dlg = new PropertiesDialog(annObject);
            // either I am in the new mode i.e. annObject is null or I can 
            // handle both child and group level properties
            if (annObject == null || annObject is AnnGroupObject)
            {
                dlg.AnnPen = _currentPen;
                dlg.AnnBrush = _currentBrush;
            }
            else
            {
                if (annObject.SupportsPen)
                {
                    dlg.AnnPen = annObject.Pen;
                }
                if (annObject.SupportsBrush)
                {
                    dlg.AnnBrush = annObject.Brush;
                }
            }

            DialogResult dr = dlg.ShowDialog();
            if (dr != DialogResult.OK)
                return;
            // I am in Annotation mode
            if (annObject != null)
            {
                ChangeObjectProperties(annObject, dlg.AnnPen, dlg.AnnBrush);
                _viewer.Invalidate();
            }
            else
            {
                _currentPen = dlg.AnnPen;
                _currentBrush = dlg.AnnBrush;
            }
        }

        /// <summary>
        /// Restore followed by Save keeps the original cursor: from the arrow, showing a hand saves
        /// the arrow; switching on to a resize cursor first restores the arrow and saves it again,
        /// so the arrow, not the hand, returns at the end.
        /// </summary>
        internal void RestoreCursor()
        {
            if (_container != null)
            {
                if (_saveCursor != null)
                {
                    _viewer.Cursor = _saveCursor;
                    _saveCursor = null;
                }
            }
        }

        internal void SaveCursor()
        {
            if (_container != null)
            {
                _saveCursor = _viewer.Cursor;
            }
        }

        /// <summary>
        /// Objects are moved by always taking index 0 until the container is empty, and the new
        /// group is then its only top-level object.
        /// </summary>
        public virtual void SelectAll()
        {
            if (_container != null && CanSelectAll)
            {
                // The current edit ends first, so a temporary group in it is ungrouped and its
                // objects are grouped again one by one.
                EndEditDesigner(false);
                if (_container.Objects.Count > 1)
                {
                    // Many objects, group them together
                    _group = new AnnGroupObject();
                    while (_container.Objects.Count > 0)
                    {
                        AnnObject obj = _container.Objects[0];
                        _container.Objects.RemoveAt(0);
                        _group.Objects.Add(obj);
                    }
                    _group.Temporary = true;

                    _container.Objects.Add(_group);
                    StartEditing(_group, false, true, null);
                }
                else
                {
                    StartEditing(_container.Objects[0], false, true, null);
                }
            }
        }

        /// <summary>
        /// Builds a new menu on every call, replacing the public ContextMenu field; it differs from
        /// ShowObjectContextMenu only in the true passed as GetContextMenu's second argument.
        /// </summary>
        public virtual void ShowContextMenu(Point pos)
        {
            var h = new EventHandler(MenuOnClick);

            ContextMenu = ContextMenuAnn.GetContextMenu(h, true, CanSelectAll);
            ContextMenu.Show(_viewer, pos);
        }

        public virtual void ShowObjectContextMenu(Point pos)
        {
            var h = new EventHandler(MenuOnClick);

            ContextMenu = ContextMenuAnn.GetContextMenu(h, false, CanSelectAll);
            ContextMenu.Show(_viewer, pos);
        }

        /// <summary>
        /// With groupObjects set, the object joins the currently edited group, or forms a new
        /// temporary group with the edited object, and editing restarts on that group. Otherwise
        /// the current edit ends and a new designer is set up for the object and becomes the active
        /// _designer.
        /// </summary>
        private void StartEditing(AnnObject annObject, bool groupObjects, bool cancelUndo, object hitTestObject)
        {
            // restore flags
            if (groupObjects && (_designer == null || !(_designer is AnnEditDesigner)))
            {
                // Grouping needs an active edit designer to supply the object to group with, so
                // without one the request falls back to plain editing.
                groupObjects = false;
            }
            if (groupObjects)
            {
                if (_editDesigner.EditObject is AnnGroupObject)
                {
                    AnnGroupObject group = _editDesigner.EditObject as AnnGroupObject;
                    _container.Objects.Remove(annObject);
                    group.Objects.Add(annObject);
                    StartEditing(group, false, true, hitTestObject);
                }
                else
                {
                    _group = new AnnGroupObject();
                    _container.Objects.Remove(_editDesigner.EditObject);
                    _group.Objects.Add(_editDesigner.EditObject);
                    _container.Objects.Remove(annObject);
                    _group.Objects.Add(annObject);
                    _group.Temporary = true;
                    _container.Objects.Add(_group);
                    StartEditing(_group, false, true, hitTestObject);
                }
            }
            else
            {
                if (_designer != null && _designer is AnnEditDesigner)
                {
                    // Ending first ungroups a temporary group that is the current edit object, so
                    // the new edit never starts while an old designer is still running.
                    EndEditDesigner(cancelUndo);
                }
                _editDesigner = CreateEditDesigner(annObject);
                if (_editDesigner != null)
                {
                    _editDesigner.Owner = _viewer;
                    _editDesigner.Container = _container;
                    // Every edit clips the pointer, keeps the aspect ratio on resize and shows the
                    // rotate center and gripper with the shared styles set up in InitAnnotationUI.
                    _editDesigner.ClipCursor = true;
                    _editDesigner.EditObject = annObject;
                    _editDesigner.HitTestBuffer = _hitTestBuffer;
                    _editDesigner.ControlPointsHitTestBuffer = _hitTestBuffer;
                    _editDesigner.RotateModifierKey = Keys.None;
                    _editDesigner.MaintainAspectRatio = true;

                    _editDesigner.HitTestObject = hitTestObject != null ? hitTestObject : "Body";

                    if (_editDesigner is AnnNewGroupEditDesigner)
                    {
                        AnnNewGroupEditDesigner newGroupEditDesigner = _editDesigner as AnnNewGroupEditDesigner;
                        AnnGroupObject newGroup = annObject as AnnGroupObject;

                        // Groups take the manager's frame and member pens, so every edited group
                        // looks the same however it was built.
                        newGroup.FrameBackPen = _groupEditFrameBackPen;
                        newGroup.FrameForePen = _groupEditFrameForePen;
                        newGroup.ObjectPen = _groupEditObjectPen;
                    }

                    for (int i = 0; i < _editDesigner.ControlPoints.Count; i++)
                    {
                        _editDesigner.ControlPoints[i] = _controlPoint;
                    }

                    _editDesigner.UseRotateControlPoints = true;
                    if (_editDesigner.UseRotateControlPoints)
                    {
                        _editDesigner.RotateCenterControlPoint = _rotateCenterControlPoint;
                        _editDesigner.RotateGripperControlPoint = _rotateGripperControlPoint;
                        _editDesigner.RotateLinePen = _rotateLinePen;
                    }
                    // Start runs only after all the properties are set, and _designer is assigned
                    // last, so mouse events reach a fully configured designer.
                    _editDesigner.Start();
                    _designer = _editDesigner;
                }
            }
        }

        /// <summary>
        /// Only line, rectangle and group objects count here; UpdateCursor shows no select or move
        /// cursor over objects of other types.
        /// </summary>
        private bool SupportedObject(AnnObject annObject)
        {
            if (annObject == null)
                return false;

            return ((annObject is AnnLineObject) || (annObject is AnnRectangleObject) || (annObject is AnnGroupObject));
        }

        /// <summary>
        /// Chooses a cursor in priority order: the band cursor while selecting, no change under a
        /// draw designer, in Run mode the default cursor over unlocked objects, and in Design mode
        /// resize or rotate cursors over control points, the move cursor over the edited object and
        /// the select cursor over other supported objects. In each mode the saved cursor comes back
        /// when nothing is hit; a move with a button held changes nothing after the band check.
        /// </summary>
        private void UpdateCursor(bool selectRectangle, MouseEventArgs mouseEventArgs)
        {
            if (_container != null)
            {
                bool handled = false;
                if (selectRectangle)
                {
                    handled = true;
                    RestoreCursor();
                    SaveCursor();
                    _viewer.Cursor = _selectRectangleCursor;
                }
                _currentDesigner = _designer;

                if (!handled && _currentDesigner is AnnDrawDesigner)
                {
                    handled = true;
                }

                if (!handled && mouseEventArgs.Button == MouseButtons.None && _userMode == AnnUserMode.Run)
                {
                    AnnPoint testPoint = new AnnPoint(mouseEventArgs.X, mouseEventArgs.Y, AnnUnit.Pixel);
                    AnnObject hitObject = _container.HitTest(testPoint, _hitTestBuffer);
                    if (hitObject != null && !hitObject.IsLocked)
                    {
                        if (_defaultCursor != _viewer.Cursor)
                        {
                            RestoreCursor();
                            SaveCursor();
                            _viewer.Cursor = _defaultCursor;
                        }
                        handled = true;
                    }
                    if (!handled)
                    {
                        RestoreCursor();
                    }
                    handled = true;
                }


                if (!handled && mouseEventArgs.Button == MouseButtons.None &&
                    (_currentDesigner == null || _currentDesigner is AnnEditDesigner))
                {
                    AnnPoint testPoint = new AnnPoint(mouseEventArgs.X, mouseEventArgs.Y, AnnUnit.Pixel);
                    AnnEditDesigner editDesigner = _currentDesigner as AnnEditDesigner;
                    if (!handled && editDesigner != null)
                    {
                        int hitTest = HitTestDesignerControlPoints(editDesigner, testPoint);
                        // -3 and -2 map to the rotate cursors and any control point index to the
                        // size cursor; a null resource cursor falls back to the size cursor.
                        if (hitTest != -1)
                        {
                            handled = true;
                            Cursor cursor = _viewer.Cursor;
                            switch (hitTest)
                            {
                                case -3:
                                    cursor = _rotateGripperCursor;
                                    break;
                                case -2:
                                    cursor = _rotateCenterCursor;
                                    break;
                                default:
                                    cursor = _controlPointCursor;
                                    break;
                            }
                            if (cursor == null)
                            {
                                cursor = _controlPointCursor;
                            }
                            if (cursor != _viewer.Cursor)
                            {
                                RestoreCursor();
                                SaveCursor();
                                _viewer.Cursor = cursor;
                            }
                        }
                    }

                    // The container hit test runs even after a control-point hit, but handled then
                    // stops the object cursors below.
                    AnnObject hitObject = _container.HitTest(testPoint, _hitTestBuffer);
                    bool supportedObject = SupportedObject(hitObject);
                    if (!handled && hitObject != null && supportedObject && editDesigner != null &&
                        editDesigner.EditObject == hitObject)
                    {
                        if (_moveObjectCursor != _viewer.Cursor)
                        {
                            RestoreCursor();
                            SaveCursor();
                            _viewer.Cursor = _moveObjectCursor;
                        }
                        handled = true;
                    }
                    if (!handled && hitObject != null && supportedObject)
                    {
                        if (_selectObjectCursor != _viewer.Cursor)
                        {
                            RestoreCursor();
                            SaveCursor();
                            _viewer.Cursor = _selectObjectCursor;
                        }
                        handled = true;
                    }
                    if (!handled)
                    {
                        RestoreCursor();
                    }
                }
            }
        }

        /// <summary>
        /// Requires an active edit designer whose object is unlocked; a locked temporary group
        /// blocks deleting even when its children are unlocked.
        /// </summary>
        public virtual bool CanDelete
        {
            get
            {
                if (_container == null)
                    return false;

                return (_designer != null && _designer is AnnEditDesigner && !_editDesigner.EditObject.IsLocked);
            }
        }

        /// <summary>
        /// Counts only top-level objects, so after SelectAll has wrapped everything into one group
        /// this is false.
        /// </summary>
        public bool CanSelectAll
        {
            get
            {
                if (_container == null)
                    return false;
                return _container.Objects.Count > 1;
            }
        }

        /// <summary>
        /// The container bounds in pixels, mapped through the container's transform, bounded and
        /// clipped to the client area, e.g. a 1000 by 800 image at zoom 0.5 with no scroll becomes
        /// 500 by 400, then 400 by 300 in a 400 by 300 client. With no image it is empty, so no
        /// band can start.
        /// </summary>
        private Rectangle SelectClipCursorRectangle
        {
            get
            {
                Rectangle rect;

                if (_viewer.Image == null)
                {
                    rect = Rectangle.Empty;
                }
                else
                {
                    Leadtools.Transformer transformer = new Leadtools.Transformer(_container.Transform);
                    AnnRectangle r = _container.Bounds.ConvertTo(_container.UnitConverter, AnnUnit.Pixel);

                    rect = AnnUtils.GetBoundingRectangle(transformer.RectangleToPhysical(r.ToRectangleF()));
                    rect.Intersect(_viewer.ClientRectangle);
                }
                return rect;
            }
        }
    }
}
