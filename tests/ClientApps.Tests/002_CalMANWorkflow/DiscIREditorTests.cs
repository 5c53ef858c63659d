using System.ComponentModel;
using System.Linq;
using System.Threading;
using Cal.CalIO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class DiscIREditorTests
    {
        /// <summary>
        /// The editor takes the transceiver the configuration hands out (the driver's), so Learn
        /// is offered; learning a key of a new player gives that key a code of its own, shown at
        /// once and kept in the players file, and the editor leaves its learning state when the
        /// transceiver calls back.
        /// </summary>
        [Fact]
        public void TheEditorLearnsACodeForADiscCommandThroughTheConfiguredTransceiver()
        {
            TestAppContext app = TestAppContext.Shared;
            Disc_IR_EditorVM editor = new Disc_IR_EditorVM(new ChildWindowBaseVM(app));
            Assert.True(editor.IR_Available);
            Assert.Same(app.ConfigManager.GetUIRT().UIRT, editor.MyUIRT.UIRT);

            editor.AddNewPlayer();
            try
            {
                DVDCommand play = Learn(editor, DVDCommands.Play);
                DVDCommand stop = Learn(editor, DVDCommands.Stop);
                Assert.False(string.IsNullOrEmpty(play.Code));
                Assert.False(string.IsNullOrEmpty(stop.Code));
                Assert.NotEqual(play.Code, stop.Code);
                // A key that was not learnt keeps an empty code.
                Assert.Equal(string.Empty, editor.CurrentPlayer.Commands.Single(command => command.Command == DVDCommands.Menu).Code);
                // A new ConfigurationManager reads the players file again, so this checks the code
                // was written out and not only held in memory. The added player is the last one.
                DVDPlayer kept = new ConfigurationManager(app.ConfigManager.LoaderFileInfo.FilePath).SupportedDVDPlayers.Last();
                Assert.Equal(play.Code, kept.Commands.Single(command => command.Command == DVDCommands.Play).Code);
            }
            finally
            {
                // The player is removed even when an assert fails, because the other test expects
                // the shared configuration to start with no players.
                app.ConfigManager.RemoveDVDPlayer(editor.CurrentPlayer);
            }
        }

        [Fact]
        public void RemovingTheLastPlayerLeavesTheEditorWithoutAPlayerOrCommand()
        {
            TestAppContext app = TestAppContext.Shared;
            Disc_IR_EditorVM editor = new Disc_IR_EditorVM(new ChildWindowBaseVM(app));
            // This holds only if no other test has left a player in the shared configuration.
            Assert.Empty(app.ConfigManager.SupportedDVDPlayers);

            editor.AddNewPlayer();
            editor.RemoveCurrentPlayer();

            Assert.Empty(app.ConfigManager.SupportedDVDPlayers);
            Assert.Null(editor.CurrentPlayer);
            Assert.Null(editor.CurrentCommand);
            Assert.Equal("", editor.CommandInstruction);
        }

        private static DVDCommand Learn(Disc_IR_EditorVM editor, DVDCommands key)
        {
            editor.CurrentCommand = editor.CurrentPlayer.Commands.Single(command => command.Command == key);
            bool shown = false;
            // Records whether the learnt code was announced to the view.
            editor.CurrentCommand.PropertyChanged += (sender, e) => shown |= e.PropertyName == "Code";
            using (ManualResetEvent learnt = new ManualResetEvent(false))
            {
                PropertyChangedEventHandler finished = (sender, e) =>
                {
                    if (e.PropertyName == "InLearn" && !editor.InLearn)
                    {
                        learnt.Set();
                    }
                };
                // The handler is added before StartLearn because the transceiver may call back
                // before StartLearn returns.
                editor.PropertyChanged += finished;
                editor.StartLearn();
                // Right after StartLearn the editor is either still learning or already finished.
                Assert.True(editor.InLearn || learnt.WaitOne(0));
                bool done = learnt.WaitOne(10000);
                // The handler is removed before the assert, so a late callback cannot set the
                // event after the using block has disposed it.
                editor.PropertyChanged -= finished;
                Assert.True(done);
            }
            Assert.True(shown);
            return editor.CurrentCommand;
        }
    }
}
