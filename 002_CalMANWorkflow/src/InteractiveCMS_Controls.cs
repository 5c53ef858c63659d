/*
 * Builds six interactive HSL nodes from the CMS controls of the hardware's display response, in a
 * fixed order: red, green, blue, cyan, magenta, yellow. The list is exposed with change
 * notification. Disposing the object disposes each node at most once and then drops the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;



namespace CalMAN_Workflow
{
    public class InteractiveCMS_Controls : IDisposable, INotifyPropertyChanged
    {
        private List<Interactive_HSL_CMS_ControlNode> _CMS_ControlNodes;

        public List<Interactive_HSL_CMS_ControlNode> CMS_ControlNodes
        {
            get { return _CMS_ControlNodes; }
            set
            {
                // Reference comparison, so a notification is raised only when a different list
                // instance is assigned.
                if (_CMS_ControlNodes != value)
                {
                    _CMS_ControlNodes=value;
                    NotifyPropertyChanged("CMS_ControlNodes");

                }
            }
        }

        public InteractiveCMS_Controls(Cal.CalIO.IHardwareConsumer ioContext)
        {
            // A null ioContext, DisplayResponse or CMS makes this line throw
            // NullReferenceException before any node is built.
            Cal.CalIO.CMS_Controls consumerCMS_Controls = ioContext.DisplayResponse.CMS;
                //reconstruct CMS
                CMS_ControlNodes = new List<Interactive_HSL_CMS_ControlNode>();
                Interactive_HSL_CMS_ControlNode redCont = new Interactive_HSL_CMS_ControlNode(consumerCMS_Controls.RedControl, ioContext);
                CMS_ControlNodes.Add(redCont);
                Interactive_HSL_CMS_ControlNode greenCont = new Interactive_HSL_CMS_ControlNode(consumerCMS_Controls.GreenControl, ioContext);
                CMS_ControlNodes.Add(greenCont);
                Interactive_HSL_CMS_ControlNode blueCont = new Interactive_HSL_CMS_ControlNode(consumerCMS_Controls.BlueControl, ioContext);
                CMS_ControlNodes.Add(blueCont);
                Interactive_HSL_CMS_ControlNode cyanCont = new Interactive_HSL_CMS_ControlNode(consumerCMS_Controls.CyanControl, ioContext);
                CMS_ControlNodes.Add(cyanCont);
                Interactive_HSL_CMS_ControlNode magCont = new Interactive_HSL_CMS_ControlNode(consumerCMS_Controls.MagentaControl, ioContext);
                CMS_ControlNodes.Add(magCont);
                Interactive_HSL_CMS_ControlNode yelCont = new Interactive_HSL_CMS_ControlNode(consumerCMS_Controls.YellowControl, ioContext);
                CMS_ControlNodes.Add(yelCont);
                
            
            
            
        }

        #region INotifyPropertyChanged members
        public event PropertyChangedEventHandler PropertyChanged;



        protected void NotifyPropertyChanged(String name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region IDisposable Support
        private bool disposedValue = false; 

        /// <summary>
        /// disposedValue makes repeat calls do nothing. The finalizer path (disposing false) skips
        /// the nodes and only clears the list. Clearing the list through the property raises
        /// PropertyChanged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (Interactive_HSL_CMS_ControlNode node in CMS_ControlNodes)
                    {
                        node.Dispose();
                    }
                }
                CMS_ControlNodes = null;
                
            }
            disposedValue = true;
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            
            // Cleanup has already run, so the finalizer is suppressed to avoid a second pass.
            GC.SuppressFinalize(this);
        }
        ~InteractiveCMS_Controls()
        {
            Dispose(false);
        }
        #endregion
    }
}
