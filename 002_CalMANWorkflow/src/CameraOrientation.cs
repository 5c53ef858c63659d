using System;
using System.Linq;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Defines the Yaw, Pitch, and Zoom values relative to a default position.
    /// </summary>
	public class CameraOrientation : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// These defaults are 180 for yaw and 90 for pitch, each viewed straight on. Zoom starts at
        /// 4.
        /// </summary>
        double _CameraYaw = 180.0;
        double _CameraPitch = 90.0;
        double _CameraZoom = 4.0;

        /// <summary>
        /// Gets the horizontal rotation relative to an axis extending from 0,0,0, and 0,1,0<para/>
        /// 180 means viewing perpindicular to 0,0,0,0,1,0<para/>
        /// >180 Rotation left<para/>
        /// &lt;180 Rotation right
        /// </summary>
        public double Yaw
        {
            get { return _CameraYaw; }
            set
            {
                // Only a real change of value raises the change event.
                if (value != _CameraYaw)
                {
                    _CameraYaw = value;
                    OnPropertyChanged("Yaw");
                }
            }
        }

        /// <summary>
        /// Gets the camera rotation upward or downward relativeto an axis extending from 0,0,0, and 1,0,0<para/>
        /// 90 means viewing perpindicular to 0,0,0,1,0,0<para/>
        /// &lt;90 moves the plane upward<para/>
        /// &gt;90 moves the plane downward<para/>
        /// </summary>
        public double Pitch
        {
            get { return _CameraPitch; }
            set
            {
                if (value != _CameraPitch)
                {
                    _CameraPitch = value;
                    OnPropertyChanged("Pitch");
                }
            }
        }


        /// <summary>
        /// Gets how far bakc or forward the camera is. <para/>
        /// Only works with pitch and yaw, doesn't work with Turntable motion.
        /// </summary>
        public double Zoom
        {
            get { return _CameraZoom; }
            set
            {
                if (value != _CameraZoom)
                {
                    _CameraZoom = value;
                    OnPropertyChanged("Zoom");
                }
            }
        }

        protected void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
