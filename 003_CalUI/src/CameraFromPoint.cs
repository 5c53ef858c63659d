/*
 * Turns yaw, pitch and zoom values into a camera position on a sphere of radius Zoom around a
 * center point. It also produces an up direction that stays usable when the camera sits directly
 * above or below that center. Pitch is measured from the +Z axis and yaw from the +Y axis toward
 * +X.
 */
using System;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    public class CameraFromPoint
    {
        private static double degToRad = System.Math.PI / 180.0;
        private static double RadToDeg = 180.0 / System.Math.PI;

        public static Point3D UpdateCameraFromScrollers(Point3D CameraCenter, CameraOrientation OrientationInfo, out Vector3 upDir)
        {

            // The C# remainder keeps the sign, so 450 becomes 90 but -90 stays -90; the sine and
            // cosine below give the same result either way.
            double H_Angle = OrientationInfo.Yaw % 360;
            double V_Angle = OrientationInfo.Pitch;

            Point3D cameraHome = RotateFromOrign(CameraCenter, H_Angle, V_Angle, OrientationInfo.Zoom);
            upDir = new Vector3(0, 0, 1);
            // Only an exact pitch of 0 or 180 takes these branches. At those pitches the camera
            // lies on the vertical line through the center, so a pure +Z up vector would be
            // parallel to the center-to-camera line. The up vector is instead tilted horizontally
            // by the yaw.
            if (V_Angle == 0)
            {
                double xDir = -System.Math.Sin(H_Angle * degToRad);
                double yDir = -System.Math.Cos(H_Angle * degToRad);
                upDir = new Vector3(xDir, yDir , -1);
            }
            else if (V_Angle == 180)
            {
                // This mirrors the pitch-0 case with every sign flipped, for a camera directly
                // below the center.
                double xDir = System.Math.Sin(H_Angle * degToRad);
                double yDir = System.Math.Cos(H_Angle * degToRad);
                upDir = new Vector3(xDir, yDir, 1);
            }

            return cameraHome;
        }

        private static Point3D RotateFromOrign(Point3D origin, double h_angle, double v_angle, double radius)
        {
            if (v_angle != 0 && v_angle != 180)
            {
                // This is the standard spherical-to-Cartesian step. For example, center (0,0,0),
                // yaw 90, pitch 90 and radius 10 give x = 10, y ≈ 0 and z ≈ 0.
                double v_a = v_angle * degToRad;
                double h_a = h_angle * degToRad;
                
                double y = radius * System.Math.Cos(h_a) * System.Math.Sin(v_a);
                double x = radius * System.Math.Sin(h_a) * System.Math.Sin(v_a);
                double z = radius * System.Math.Cos(v_a);

                Point3D pt1 = new Point3D(origin.X + x, origin.Y + y, origin.Z + z);
                return pt1;
            }
            else if (v_angle == 0)
            {
                // At the poles the trigonometry is skipped and the point is placed exactly at
                // ±radius on Z.
                Point3D pt2 = new Point3D(origin.X, origin.Y, origin.Z + radius);
                return pt2;
            }
            else
            {
                Point3D pt3 = new Point3D(origin.X, origin.Y, origin.Z - radius);
                return pt3;
            }
        }

        private static double FindAngleFromCenter(Point3D cameraPoint, Point3D origin)
        {
            double numerator = (cameraPoint.Y - origin.Y);
            double deNominator = (cameraPoint.X - origin.X);
            double slope = numerator / deNominator;
            double angleDeg;

            // Start by finding the real angle
            if (deNominator > 0)
            {
                angleDeg = System.Math.Atan(slope) * RadToDeg;
                angleDeg += 90.0;
                angleDeg = 0.0 - (angleDeg - 180.0);
            }
            else if (deNominator < 0)
            {
                angleDeg = System.Math.Atan(slope) * RadToDeg;
                angleDeg += 90.0;
                angleDeg = 0.0 - (angleDeg - 180.0) + 180;
            }
            else if (numerator >= 0)
            {
                angleDeg = 0;
            }
            else
            {
                angleDeg = 180.0;
            }

            return angleDeg;
        }
    }
}
