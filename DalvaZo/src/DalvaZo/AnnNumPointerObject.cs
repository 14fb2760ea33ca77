/*
 * Defines a serializable annotation shape made of three points, drawn as a closed triangle in
 * pixel coordinates. The points are marked NonSerialized and are instead written in GetObjectData
 * and read back in the serialization constructor, under key names that must match. Clone copies
 * the points onto the object returned by the base clone. ResetRotatePoints puts the rotation
 * center at the triangle's centroid and places the rotate gripper beyond the first point.
 */
using System;
using System.Drawing;
using Leadtools.Annotations;

namespace DalvaZo
{
   [Serializable()]
   class AnnNumPointerObject : AnnObject
   {
      /// <summary>
      /// NonSerialized keeps default field serialization from writing this point; all three points
      /// are stored explicitly under their own keys instead.
      /// </summary>
      [NonSerialized]
      private AnnPoint _firstPoint = AnnPoint.Empty;

      [NonSerialized]
      private AnnPoint _secondPoint = AnnPoint.Empty;

      [NonSerialized]
      private AnnPoint _thirdPoint = AnnPoint.Empty;

      public AnnNumPointerObject() : base(true, true, false)
      {
      }

      protected AnnNumPointerObject(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
      {
         // These key names must match the ones written in GetObjectData, or GetValue throws when
         // the key is missing.
         _firstPoint = (AnnPoint)info.GetValue("FirstPointName", typeof(AnnPoint));
         _secondPoint = (AnnPoint)info.GetValue("SecondPointName", typeof(AnnPoint));
         _thirdPoint = (AnnPoint)info.GetValue("ThirdPointName", typeof(AnnPoint));
      }

      public override object Clone()
      {
         AnnNumPointerObject ret = base.Clone() as AnnNumPointerObject;

         // The points are assigned on the clone here; nothing else in this class copies them.
         ret.FirstPoint = FirstPoint;
         ret.SecondPoint = SecondPoint;
         ret.ThirdPoint = ThirdPoint;

         return ret;
      }

      protected override AnnObject Create()
      {
         return new AnnNumPointerObject();
      }

      public override System.Drawing.Drawing2D.GraphicsPath GetGraphicsPath(AnnGetGraphicsPathMode mode)
      {
         System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();

         // Each point is converted to pixels through UnitConverter before drawing, and AddLines
         // followed by CloseFigure gives a closed triangle.
         PointF[] points = { FirstPoint.ConvertTo(UnitConverter, AnnUnit.Pixel).ToPointF(),
                           SecondPoint.ConvertTo(UnitConverter, AnnUnit.Pixel).ToPointF(),
                           ThirdPoint.ConvertTo(UnitConverter, AnnUnit.Pixel).ToPointF()};

         graphicsPath.AddLines(points);
         graphicsPath.CloseFigure();

         return graphicsPath;
      }

      public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      {
         base.GetObjectData(info, context);

         info.AddValue("FirstPointName", _firstPoint, typeof(AnnPoint));
         info.AddValue("SecondPointName", _secondPoint, typeof(AnnPoint));
         info.AddValue("ThirdPointName", _thirdPoint, typeof(AnnPoint));
      }

      public override void ResetRotatePoints()
      {
         // Example: points (0,0), (6,0) and (0,6) give centroid (2,2), so dx = dy = -2 and d ≈
         // 2.83. With GripperDistance 10 the gripper lands near (-7.07,-7.07), which is 10 beyond
         // the first point on the ray from the center.
         float x = (FirstPoint.X + SecondPoint.X + ThirdPoint.X) / 3;
         float y = (FirstPoint.Y + SecondPoint.Y + ThirdPoint.Y) / 3;
         RotateCenter = new AnnPoint(x, y);

         float dx = FirstPoint.X - RotateCenter.X;
         float dy = FirstPoint.Y - RotateCenter.Y;

         float d = (float)Math.Sqrt(dx * dx + dy * dy);
         float m = 1;
         // When the first point sits on the centroid there is no direction to extend along, so m
         // stays 1 and the gripper lands on the center.
         if (d != 0)
            m = (Math.Abs(d) + Math.Abs(GripperDistance)) / d;

         float rx = x + m * dx;
         float ry = y + m * dy;
         RotateGripper = new AnnPoint(rx, ry);
      }

      public AnnPoint FirstPoint
      {
         get
         {
            return _firstPoint;
         }
         set
         {
            _firstPoint = value;
         }
      }

      public AnnPoint SecondPoint
      {
         get
         {
            return _secondPoint;
         }
         set
         {
            _secondPoint = value;
         }
      }

      public AnnPoint ThirdPoint
      {
         get
         {
            return _thirdPoint;
         }
         set
         {
            _thirdPoint = value;
         }
      }
   }
}
