/*
 * Draws a pie that sweeps over a meter's recalibration interval. Two dependency properties are
 * bound to the meter's ReCalibration and NextReCalibration. A change to either, or a dark reading
 * from the meter, restarts the storyboard with its length set to TimerLength seconds and seeks it
 * to the time already elapsed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using Cal.CalIO;

namespace CalUI
{
	/// <summary>
	/// Interaction logic for PieTimer.xaml
	/// </summary>
	public partial class PieTimer : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Both properties share this callback, so any change re-raises HasTimer and restarts the
		/// animation.
		/// </summary>
		public static readonly DependencyProperty TimerLengthProperty = DependencyProperty.Register("TimerLength", typeof(int), typeof(PieTimer), new PropertyMetadata(TimerValuesUpdated));
		public static readonly DependencyProperty RemainingTimeProperty = DependencyProperty.Register("RemainingTime", typeof(int), typeof(PieTimer), new PropertyMetadata(TimerValuesUpdated));
		private MeterHardwareResponse _CurrentMeter;

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		public PieTimer(MeterHardwareResponse currentMeter)
		{
			this.InitializeComponent();
			this.DataContext = this;
			this._CurrentMeter = currentMeter;
			this._CurrentMeter.Meter.DarkReadingTaken += new EventHandler(Meter_DarkReadingTaken);
			this.SetBinding(TimerLengthProperty, new Binding("Meter.ReCalibration") { Source = this._CurrentMeter });
			this.SetBinding(RemainingTimeProperty, new Binding("Meter.NextReCalibration") { Source = this._CurrentMeter });

			// Stopped here; the animation runs only after ResetTimer starts it.
			Storyboard animateClockwise = (Storyboard)this.Resources["PieAnimate"];
			if (animateClockwise != null)
				animateClockwise.Stop();
		}

		private static void TimerValuesUpdated(DependencyObject owner, DependencyPropertyChangedEventArgs e)
		{
			var timer = owner as PieTimer;
			if (timer != null)
			{
				timer.NotifyPropertyChanged("HasTimer");
				timer.ResetTimer();
			}
		}

		public int TimerLength
		{
			get
			{
				return (int)GetValue(TimerLengthProperty);
			}
			set
			{
				SetValue(TimerLengthProperty, value);
			}
		}

		public int RemainingTime
		{
			get
			{
				return (int)GetValue(RemainingTimeProperty);
			}
			set
			{
				SetValue(RemainingTimeProperty, value);
			}
		}

		void Meter_DarkReadingTaken(object sender, EventArgs e)
		{
			// The meter event may arrive off the UI thread; Invoke runs ResetTimer on the
			// dispatcher, which queues the restart.
			this.Dispatcher.Invoke(new Action(() =>
			{
				ResetTimer();
			}));
		}

		public MeterHardwareResponse CurrentMeter
		{
			get
			{
				return _CurrentMeter;
			}
		}

		public bool HasTimer
		{
			// A ReCalibration of 0 means the meter has no recalibration timer.
			get { return _CurrentMeter.Meter.ReCalibration != 0; }
		}

		public void ResetTimer()
		{
			this.Dispatcher.BeginInvoke(new Action(() =>
			{
				Storyboard animateClockwise = (Storyboard)this.Resources["PieAnimate"];
				// TimerLength is in seconds; the path animation spans the whole length, the second
				// boolean key frame sits at the end and the first at the midpoint, e.g. 300 s and
				// 600 s for a length of 600.
				TimeSpan calDuration = TimeSpan.FromSeconds(TimerLength);
				((PointAnimationUsingPath)animateClockwise.Children[0]).Duration = new Duration(calDuration);
				((BooleanAnimationUsingKeyFrames)animateClockwise.Children[1]).KeyFrames[1].KeyTime = KeyTime.FromTimeSpan(calDuration);
				((BooleanAnimationUsingKeyFrames)animateClockwise.Children[1]).KeyFrames[0].KeyTime = KeyTime.FromTimeSpan(calDuration.Subtract(TimeSpan.FromMilliseconds(calDuration.TotalMilliseconds / 2.0)));
				// Begun as controllable so the Seek below can move it.
				animateClockwise.Begin(this, true);

				// Elapsed time is length minus remaining, clamped to 0..TimerLength: length 600
				// with 450 remaining seeks to 150 s, and 700 remaining seeks to 0.
				int seekTime = TimerLength - RemainingTime;
				if (seekTime < 0)
					seekTime = 0;
				if (seekTime > TimerLength)
					seekTime = TimerLength;

				TimeSpan seekOffset = new TimeSpan(0, 0, seekTime);
				animateClockwise.Seek(this, seekOffset, TimeSeekOrigin.BeginTime);
			}));
		}

		private void NotifyPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
