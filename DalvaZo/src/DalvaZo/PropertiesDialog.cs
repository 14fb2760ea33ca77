/*
 * A modal dialog for editing the colors of an annotation pen and brush. The caller assigns AnnPen
 * and AnnBrush, and each setter calls UpdateControls, which disables the matching controls for
 * null or shows the current color and copies it into _penColor or _brushColor. The "..." buttons
 * open a ColorDialog that changes only those working colors and the preview panels. Only clicking
 * OK builds new pen and brush objects from the working colors and stores them back in the fields,
 * for the caller to read after the dialog closes; Cancel leaves them unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Leadtools.Annotations;

namespace DalvaZo
{
   /// <summary>
   /// Summary description for propertiesDialog.
   /// </summary>
   public class PropertiesDialog : System.Windows.Forms.Form
   {
      /// <summary>
      /// The pen and brush being edited. They are set through the properties and replaced with new
      /// objects when OK is clicked.
      /// </summary>
      private Leadtools.Annotations.AnnBrush      _annBrush;
      private Leadtools.Annotations.AnnPen        _annPen;
      /// <summary>
      /// Working colors picked in the dialog. They reach _annPen and _annBrush only in
      /// _btnOk_Click.
      /// </summary>
      private System.Drawing.Color _brushColor;
      private System.Windows.Forms.Button _btnBrushColor;
      private System.Windows.Forms.Button _btnCancel;
      private System.Windows.Forms.Button _btnOk;
      private System.Windows.Forms.Button _btnPenColor;
      private System.Windows.Forms.Label _lblBrushColor;
      private System.Windows.Forms.Label _lblPenColor;
      private System.Drawing.Color _penColor;
      private System.Windows.Forms.Panel _pnlBrushColor;
      private System.Windows.Forms.Panel _pnlPenColor;
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      public PropertiesDialog()
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
      }

      /// <summary>
      /// annObject only chooses the title, with null meaning default properties; it is not stored.
      /// </summary>
      public PropertiesDialog(Leadtools.Annotations.AnnObject annObject)
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();

         if (annObject == null)
         {
            Text = "Default Properties";
         }
         else
         {
            Text = "Object Properties";
         }
      }

      private void _btnBrushColor_Click(object sender, System.EventArgs e)
      {
         ColorDialog dialog = new ColorDialog();
         // The picker opens at the current working color. Canceling it leaves both the color and
         // the panel as they were.
         dialog.Color = _brushColor;

         DialogResult res = dialog.ShowDialog(this);
         if (res != DialogResult.OK)
            return;

         _brushColor = dialog.Color;
         _pnlBrushColor.BackColor = dialog.Color;
      }

      private void _btnOk_Click(object sender, System.EventArgs e)
      {
         if (_annPen != null)
         {
            // The new pen keeps the old pen's width and takes the chosen color.
            AnnPen newPen = new AnnPen(_penColor, _annPen.Width);
            _annPen = newPen;
         }

         if (_annBrush != null)
         {
            AnnBrush newBrush = null;
            // A hatch brush keeps its style and background color, and only its foreground changes.
            // Any other brush type leaves newBrush null, so AnnBrush becomes null.
            if (_annBrush is AnnSolidBrush)
            {
               newBrush = new AnnSolidBrush(_brushColor);
            }
            else if (_annBrush is AnnHatchBrush)
            {
               AnnHatchBrush brush = _annBrush as AnnHatchBrush;
               newBrush = new AnnHatchBrush(brush.HatchStyle, _brushColor, brush.BackColor);
            }

            _annBrush = newBrush;
         }
      }

      private void _btnPenColor_Click(object sender, System.EventArgs e)
      {
         ColorDialog dialog = new ColorDialog();
         dialog.Color = _penColor;

         DialogResult res = dialog.ShowDialog(this);
         if (res != DialogResult.OK)
            return;

         _penColor = dialog.Color;
         _pnlPenColor.BackColor = dialog.Color;
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// _btnOk and _btnCancel carry DialogResult values, so clicking either one closes the modal
      /// dialog with that result; only OK also runs _btnOk_Click.
      /// </summary>
      private void InitializeComponent()
      {
         this._btnCancel = new System.Windows.Forms.Button();
         this._btnOk = new System.Windows.Forms.Button();
         this._btnPenColor = new System.Windows.Forms.Button();
         this._lblPenColor = new System.Windows.Forms.Label();
         this._pnlPenColor = new System.Windows.Forms.Panel();
         this._lblBrushColor = new System.Windows.Forms.Label();
         this._pnlBrushColor = new System.Windows.Forms.Panel();
         this._btnBrushColor = new System.Windows.Forms.Button();
         this.SuspendLayout();
         // 
         // _btnCancel
         // 
         this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this._btnCancel.Location = new System.Drawing.Point(232, 56);
         this._btnCancel.Name = "_btnCancel";
         this._btnCancel.TabIndex = 6;
         this._btnCancel.Text = "Cancel";
         // 
         // _btnOk
         // 
         this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
         this._btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this._btnOk.Location = new System.Drawing.Point(232, 24);
         this._btnOk.Name = "_btnOk";
         this._btnOk.TabIndex = 5;
         this._btnOk.Text = "OK";
         this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
         // 
         // _btnPenColor
         // 
         this._btnPenColor.Location = new System.Drawing.Point(152, 16);
         this._btnPenColor.Name = "_btnPenColor";
         this._btnPenColor.Size = new System.Drawing.Size(24, 23);
         this._btnPenColor.TabIndex = 5;
         this._btnPenColor.Text = "...";
         this._btnPenColor.Click += new System.EventHandler(this._btnPenColor_Click);
         // 
         // _lblPenColor
         // 
         this._lblPenColor.Location = new System.Drawing.Point(24, 16);
         this._lblPenColor.Name = "_lblPenColor";
         this._lblPenColor.Size = new System.Drawing.Size(64, 23);
         this._lblPenColor.TabIndex = 0;
         this._lblPenColor.Text = "&Pen Color:";
         this._lblPenColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // _pnlPenColor
         // 
         this._pnlPenColor.Location = new System.Drawing.Point(96, 16);
         this._pnlPenColor.Name = "_pnlPenColor";
         this._pnlPenColor.Size = new System.Drawing.Size(40, 24);
         this._pnlPenColor.TabIndex = 7;
         // 
         // _lblBrushColor
         // 
         this._lblBrushColor.Location = new System.Drawing.Point(24, 56);
         this._lblBrushColor.Name = "_lblBrushColor";
         this._lblBrushColor.Size = new System.Drawing.Size(64, 23);
         this._lblBrushColor.TabIndex = 8;
         this._lblBrushColor.Text = "&Brush Color";
         this._lblBrushColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // _pnlBrushColor
         // 
         this._pnlBrushColor.Location = new System.Drawing.Point(96, 56);
         this._pnlBrushColor.Name = "_pnlBrushColor";
         this._pnlBrushColor.Size = new System.Drawing.Size(40, 24);
         this._pnlBrushColor.TabIndex = 9;
         // 
         // _btnBrushColor
         // 
         this._btnBrushColor.Location = new System.Drawing.Point(152, 56);
         this._btnBrushColor.Name = "_btnBrushColor";
         this._btnBrushColor.Size = new System.Drawing.Size(24, 23);
         this._btnBrushColor.TabIndex = 10;
         this._btnBrushColor.Text = "...";
         this._btnBrushColor.Click += new System.EventHandler(this._btnBrushColor_Click);
         // 
         // PropertiesDialog
         // 
         this.AcceptButton = this._btnOk;
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.CancelButton = this._btnCancel;
         this.ClientSize = new System.Drawing.Size(330, 103);
         this.Controls.Add(this._btnBrushColor);
         this.Controls.Add(this._pnlBrushColor);
         this.Controls.Add(this._lblBrushColor);
         this.Controls.Add(this._pnlPenColor);
         this.Controls.Add(this._btnCancel);
         this.Controls.Add(this._btnOk);
         this.Controls.Add(this._btnPenColor);
         this.Controls.Add(this._lblPenColor);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "PropertiesDialog";
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Properties";
         this.ResumeLayout(false);

      }

      /// <summary>
      /// Both property setters call this, so assigning AnnPen or AnnBrush refreshes the controls
      /// and reloads the working colors from the new object.
      /// </summary>
      public void UpdateControls()
      {
         _pnlPenColor.ForeColor = Color.Black;
         _pnlBrushColor.ForeColor = Color.Black;

         if (_annPen == null)
         {
            _pnlPenColor.Enabled = false;
            _lblPenColor.Enabled = false;
            _btnPenColor.Enabled = false;
         }
         else
         {
            _pnlPenColor.Enabled = true;
            _lblPenColor.Enabled = true;
            _btnPenColor.Enabled = true;

            _pnlPenColor.BackColor = _annPen.Color;
            _penColor = _annPen.Color;
         }

         if (_annBrush == null)
         {
            _pnlBrushColor.Enabled = false;
            _lblBrushColor.Enabled = false;
            _btnBrushColor.Enabled = false;
         }
         else
         {
            _pnlBrushColor.Enabled = true;
            _lblBrushColor.Enabled = true;
            _btnBrushColor.Enabled = true;

            // For a brush that is neither solid nor hatch, the panel and _brushColor keep their
            // previous values.
            if (_annBrush is AnnSolidBrush)
            {
               AnnSolidBrush brush = _annBrush as AnnSolidBrush;
               _pnlBrushColor.BackColor = brush.Color;
               _brushColor = brush.Color;
            }
            else if (_annBrush is AnnHatchBrush)
            {
               AnnHatchBrush brush = _annBrush as AnnHatchBrush;
               _pnlBrushColor.BackColor = brush.ForeColor;
               _brushColor = brush.ForeColor;
            }
         }
      }

      public Leadtools.Annotations.AnnBrush AnnBrush
      {
         get
         {
            return _annBrush;
         }
         set
         {
            _annBrush = value;
            UpdateControls();
         }
      }

      public AnnPen AnnPen
      {
         get
         {
            return _annPen;
         }
         set
         {
            _annPen = value;
            UpdateControls();
         }
      }
   }
}
