/*
 * Converts messages and questions from the IO layer, given in Windows Forms button, icon and
 * result types, into WPF message boxes, and converts the answer back. The Forms icon and button
 * set are first mapped to their WPF equivalents, then the WPF result is mapped to a Forms
 * DialogResult. ShowUserMessage, ShowEX and ShowTemp make MainWindow the owner of the box when
 * that static is set. ShowUserMessage queues its box on the application dispatcher and returns at
 * once; the other methods block until the user answers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Cal.CalIO;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace CalUI
{
    /// <summary>
    /// Shows messages and questions from the IO layer to the user.
    /// </summary>
    public class CalIOPrompt : IUserInteraction
    {
        /// <summary>
        /// Window used as owner of the message boxes, if set.
        /// </summary>
        public static Window MainWindow { get; set; }

        public void ShowUserMessage(string message, string caption = "", MessageBoxIcon boxIcon = MessageBoxIcon.Asterisk)
        {
            // BeginInvoke lets a caller on a worker thread post the message without waiting. The
            // box appears later on the UI thread, and the caller never receives the user's answer.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                MessageBoxImage image = GetMessageBoxImage(boxIcon);
                if (MainWindow != null)
                {
                    MessageBox.Show(MainWindow, message, caption, MessageBoxButton.OK, image);
                    return;
                }
                MessageBox.Show(message, caption, MessageBoxButton.OK, image);
            }));
        }

        public DialogResult GetUserResponse(string message, string caption = "", MessageBoxButtons buttonOptions = MessageBoxButtons.OK, MessageBoxIcon boxIcon = MessageBoxIcon.Asterisk)
        {
            MessageBoxImage image = GetMessageBoxImage(boxIcon);
            MessageBoxButton buttons = GetWFP_ButtonFrom_FormsButton(buttonOptions);
            // Runs on the calling thread with no owner window and blocks until the user answers.
            // The buttons are converted first, so an unsupported button set throws before anything
            // is shown.
            MessageBoxResult result = MessageBox.Show(message, caption, buttons, image);
            return GetDialog_FromMessageBoxResponse(result);
        }

        /// <summary>
        /// Returns the user's choice as a DialogResult. result starts as None, but one of the two
        /// Show calls always overwrites it.
        /// </summary>
        public static DialogResult ShowEX(string message, string header, MessageBoxButton buttonOptions, MessageBoxImage image)
        {
            MessageBoxResult result = MessageBoxResult.None;
            if (MainWindow != null)
            {
                result = MessageBox.Show(MainWindow, message, header, buttonOptions, image);
            }
            else
            {
                result = MessageBox.Show(message, header, buttonOptions, image);
            }
            return GetDialog_FromMessageBoxResponse(result);
        }

        /// <summary>
        /// Same as ShowEX, except that the user's answer is discarded.
        /// </summary>
        public static void ShowTemp(string message, string header, MessageBoxButton buttonOptions, MessageBoxImage image)
        {
            if (MainWindow != null)
            {
                MessageBox.Show(MainWindow, message, header, buttonOptions, image);
                return;
            }
            MessageBox.Show(message, header, buttonOptions, image);
        }

        /// <summary>
        /// WPF has no Abort/Retry/Ignore set, so that choice is shown as OK/Cancel. RetryCancel and
        /// any other unlisted value throw ArgumentOutOfRangeException.
        /// </summary>
        public static MessageBoxButton GetWFP_ButtonFrom_FormsButton(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    return MessageBoxButton.OKCancel;
                case MessageBoxButtons.OK:
                    return MessageBoxButton.OK;
                case MessageBoxButtons.OKCancel:
                    return MessageBoxButton.OKCancel;
                case MessageBoxButtons.YesNo:
                    return MessageBoxButton.YesNo;
                case MessageBoxButtons.YesNoCancel:
                    return MessageBoxButton.YesNoCancel;
                default:
                    throw new ArgumentOutOfRangeException("Message Box Buttons  does not support type " + buttons.ToString());
            }
        }

        /// <summary>
        /// Looks the WPF result up in resultPairs, which covers None, OK, Cancel, Yes and No; a
        /// value without an entry throws.
        /// </summary>
        public static DialogResult GetDialog_FromMessageBoxResponse(MessageBoxResult result)
        {
            if (resultPairs.ContainsKey(result))
            {
                return resultPairs[result];
            }
            throw new ArgumentOutOfRangeException("Cannont find match for MessageBoxResult " + result.ToString());
        }

        /// <summary>
        /// The switch is on the name rather than the value because Forms MessageBoxIcon has aliases
        /// that share one value (Hand, Stop and Error; Exclamation and Warning; Asterisk and
        /// Information), and ToString returns only one name for each. Every alias is listed, so
        /// each maps to its WPF image whichever name comes back; anything else falls back to None.
        /// </summary>
        public static MessageBoxImage GetMessageBoxImage(MessageBoxIcon icon)
        {
            switch (icon.ToString())
            {
                case "None":
                    return MessageBoxImage.None;
                case "Hand":
                    return MessageBoxImage.Hand;
                case "Question":
                    return MessageBoxImage.Question;
                case "Exclamation":
                    return MessageBoxImage.Exclamation;
                case "Asterisk":
                    return MessageBoxImage.Asterisk;
                case "Stop":
                    return MessageBoxImage.Hand;
                case "Error":
                    return MessageBoxImage.Hand;
                case "Warning":
                    return MessageBoxImage.Exclamation;
                case "Information":
                    return MessageBoxImage.Asterisk;
                default:
                    return MessageBoxImage.None;
            }
        }

        /// <summary>
        /// Keyed by WPF result. Forms-only results such as Abort, Retry or Ignore cannot come from
        /// a WPF box, so they have no entry.
        /// </summary>
        private static Dictionary<MessageBoxResult, DialogResult> resultPairs = new Dictionary<MessageBoxResult, DialogResult>
        {
            { MessageBoxResult.Cancel, DialogResult.Cancel },
            { MessageBoxResult.No, DialogResult.No },
            { MessageBoxResult.None, DialogResult.None },
            { MessageBoxResult.OK, DialogResult.OK },
            { MessageBoxResult.Yes, DialogResult.Yes }
        };
    }
}
