// Stand-in for the UDP discovery surveyor: it sends a survey for a service to 127.0.0.1 on the survey port and lists the address of every host that answers on the answer port.
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UDP_Discovery
{
    public class Surveyor : IDisposable
    {
        private readonly int mSurveyPort;
        private readonly int mAnswerPort;
        private readonly SynchronizationContext mContext;
        private UdpClient mListener;

        public Surveyor(int surveyPort, int answerPort)
        {
            mSurveyPort = surveyPort;
            mAnswerPort = answerPort;
            mContext = SynchronizationContext.Current;
            Hosts = new ObservableCollection<string>();
        }

        /// <summary>The service the survey asks for.</summary>
        public int ClientServiceID { get; set; }

        /// <summary>The addresses of the hosts that answered the survey for the service.</summary>
        public ObservableCollection<string> Hosts { get; private set; }

        public void StartSurvey()
        {
            StopListening();
            Hosts.Clear();
            mListener = new UdpClient(new IPEndPoint(IPAddress.Loopback, mAnswerPort));
            mListener.BeginReceive(Answered, mListener);

            byte[] survey = Encoding.ASCII.GetBytes("SURVEY " + ClientServiceID);
            using (UdpClient sender = new UdpClient())
            {
                sender.Send(survey, survey.Length, new IPEndPoint(IPAddress.Loopback, mSurveyPort));
            }
        }

        private void Answered(IAsyncResult result)
        {
            UdpClient listener = (UdpClient)result.AsyncState;
            IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
            byte[] answer;
            try
            {
                answer = listener.EndReceive(result, ref from);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (SocketException)
            {
                return;
            }

            // An answer names the service it offers; answers for other services are not listed.
            string text = Encoding.ASCII.GetString(answer).Trim();
            if (text == "SERVICE " + ClientServiceID)
            {
                string host = from.Address.ToString();
                if (mContext != null)
                    mContext.Post(AddHost, host);
                else
                    AddHost(host);
            }
            try
            {
                listener.BeginReceive(Answered, listener);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void AddHost(object host)
        {
            if (!Hosts.Contains((string)host))
                Hosts.Add((string)host);
        }

        private void StopListening()
        {
            if (mListener != null)
            {
                mListener.Close();
                mListener = null;
            }
        }

        public void Dispose()
        {
            StopListening();
        }
    }
}
