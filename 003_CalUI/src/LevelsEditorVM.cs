/*
 * A view model for editing level families, the sets of signal levels stored by
 * ConfigurationManager, as comma-separated text. Selecting a family converts its first mask into
 * percentages and then into the chosen view: percentage, 8-bit video or 8-bit PC codes. Changing
 * the view re-converts the text already in the editor through StringsToBits, so unsaved edits
 * carry over. Saving parses the text back into percentages and builds 8- and 10-bit masks for the
 * PC range, the video range or both, then writes them to disk. The view option must be set before
 * a family is chosen, because loading a family reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Cal.CalIO;
using System.Windows;

namespace CalUI
{
    public class LevelsEditorVM:INotifyPropertyChanged
    {
        #region Private Variables
        private ViewEditStuct[] _ViewOptions;
        private LevelsSaveStuct[] _LevelsSaveOptions;
        /// <summary>
        /// This loader supplies ConfigManager, which holds the family list and saves it to disk.
        /// </summary>
        Bootstrapper theLoader;
        private CalLevelsFamily _CurrentLevelFamily;
        private bool _IsDescribedAsPercentage = true;
        private string _EditLevelsName="";
        /// <summary>
        /// These public backing fields bypass the property setters, so writing them directly raises
        /// no change notification and converts no text.
        /// </summary>
        public ViewEditStuct _CurrentViewEditOption;
        public LevelsSaveStuct _CurrentLevelsSaveOption;
        /// <summary>
        /// This field holds the editor text exposed through LevelsAsString.
        /// </summary>
        private string _LevelsAsBitArray;
        #endregion

        #region Construction
        /// <summary>
        /// The order matters: the view option is set first, because selecting a family converts its
        /// levels into the current view type.
        /// </summary>
        public LevelsEditorVM(Bootstrapper loader)
        {
            theLoader = loader;
            _ViewOptions = new ViewEditStuct[3] { new ViewEditStuct() { Name = "Percentage", Type = ViewEditType.Percentage },
                new ViewEditStuct() { Name = "8 Bit Video", Type = ViewEditType._8Bit_Video },
                new ViewEditStuct() { Name = "8 Bit PC", Type = ViewEditType._8Bit_PC } };
            // On this first assignment the previous option is the default struct with a null Name,
            // so the setter always runs SwitchContent, at a point when the text is still unset.
            CurrentViewEditOption = _ViewOptions[0];
            _LevelsSaveOptions = new LevelsSaveStuct[3] { new LevelsSaveStuct() { Name = "Video and PC Levels", Type = LevelsSaveType.Both },
                                                         new LevelsSaveStuct() { Name = "Video Levels", Type = LevelsSaveType.Video },
                                                         new LevelsSaveStuct() { Name = "PC Levels", Type = LevelsSaveType.PC } };
            CurrentLevelsSaveOption = _LevelsSaveOptions[0];

            // With no supported families, no family is selected and CurrentLevelFamily stays null.
            if (theLoader.ConfigManager.SupportedLevelOptions.Count > 0)
            {
                CurrentLevelFamily = theLoader.ConfigManager.SupportedLevelOptions[0];
            }
        }
        #endregion

        #region Direct Accessed Properties
        public ConfigurationManager ConfigManager
        {
            get
            {
                return this.theLoader.ConfigManager;
            }
        }
        public bool IsDescribedAsPercentage
        {
            get
            {
                return _IsDescribedAsPercentage;
            }
            set
            {
                if (_IsDescribedAsPercentage != value)
                {
                    _IsDescribedAsPercentage = value;
                    OnPropertyChanged("IsDescribedAsPercentage");
                }
            }
        }
        #region Updated to use ViewEditOptions
        /// <summary>
        /// gets or sets the current level
        /// </summary>
        public CalLevelsFamily CurrentLevelFamily
        {
            get
            {
                return _CurrentLevelFamily;
            }
            // A null value is rejected, but PropertyChanged is still raised, so a bound control
            // reads back and shows the family that is still held.
            set
            {
                if (value!=null)
                {
                    if (value != _CurrentLevelFamily)
                    {
                        _CurrentLevelFamily = value;
                        // The name and the text are refreshed before the notification, so
                        // listeners see the new family's values together.
                        SetToCurrentLevelFamily();
                        OnPropertyChanged("CurrentLevelFamily");                    
                    }
                }
                else
                {
                    OnPropertyChanged("CurrentLevelFamily");
                }
            }
        }
        public ViewEditStuct[] ViewEditOptions
        {
            get
            {
                return _ViewOptions;
            }
        }
        public ViewEditStuct CurrentViewEditOption
        {
            get
            {
                return _CurrentViewEditOption;
            }
            set
            {
                // Contains compares the struct's field values, so any option with a matching Name
                // and Type is accepted, not only the array's own elements.
                if (ViewEditOptions.Contains(value))
                {
                    // Options are treated as the same when their Names match. Choosing the current
                    // option again leaves the text untouched.
                    if (_CurrentViewEditOption.Name != value.Name)
                    {
                         // SwitchContent runs while the field still holds the old option, because
                         // the old type tells the converter how to read the existing text.
                         SwitchContent(_CurrentViewEditOption.Type, value.Type);
                      
                        _CurrentViewEditOption = value;
                        OnPropertyChanged("CurrentViewEditOption");
                    }
                }
                else
                {
                    OnPropertyChanged("CurrentViewEditOption");
                }
            }
        }
        public LevelsSaveStuct[] LevelsSaveOptions
        {
            get
            {
                return _LevelsSaveOptions;
            }
        }
        public LevelsSaveStuct CurrentLevelsSaveOption
        {
            get
            {
                return _CurrentLevelsSaveOption;
            }
            set
            {
                // Unlike the view option, this raises PropertyChanged even when nothing changed.
                // An unknown option is refused but still notified, so the binding resets.
                if (LevelsSaveOptions.Contains(value))
                {
                    if (_CurrentLevelsSaveOption.Name != value.Name)
                    {
                        _CurrentLevelsSaveOption = value;
                    }

                    OnPropertyChanged("CurrentLevelsSaveOption");
                }
                else
                {
                    OnPropertyChanged("CurrentLevelsSaveOption");
                }
            }
        }
        #endregion
        #region String Downs
        public string EditLevelsName
        {
            get
            {
                return _EditLevelsName;
            }
            set
            {
                // Null is ignored, so EditLevelsName never becomes null.
                if (value != null)
                    if (value != _EditLevelsName)
                    {
                        _EditLevelsName = value;
                        OnPropertyChanged("EditLevelsName");
                    }
            }
        }
        public string LevelsAsString
        {
            get
            {
                return _LevelsAsBitArray;
            }
            set
            {
                if (_LevelsAsBitArray != value)
                {
                    _LevelsAsBitArray = value;
                    OnPropertyChanged("LevelsAsString");
                }
            }
        }
        #endregion

        #region Update Private Variables on Change
        void SetToCurrentLevelFamily()
        {
            if (CurrentLevelFamily.Edit)
            {
                EditLevelsName = CurrentLevelFamily.Name;
            }
            else
            {
                // A read-only family gets a visible suffix. SaveLevelsFamily returns early for
                // such families, so the suffixed name is never written back.
                EditLevelsName = CurrentLevelFamily.Name+" (Read Only)";
            }
            SetLevelsStringFromCurrentFamily();
        }
        #endregion


        #region Percentage from double Get/Set
        void SetLevelsStringFromCurrentFamily()
        {
            //currentLevels[0] will always be 8bit without black enabled
            string percentages = this.GetPercentages(CurrentLevelFamily.currentLevels[0]);
            // The family's mask is first rendered as percentages, then converted from Percentage
            // into the selected view. For an unrecognised view type the text is left as it was.
            switch (CurrentViewEditOption.Type)
            {
                case ViewEditType.Percentage:
                    {
                        LevelsAsString = percentages;
                        break;
                    }
                case ViewEditType._8Bit_PC:
                    {
                        // value is sent as 8 bit PC currently
                        LevelsAsString = StringsToBits.Get8BitPC_String(percentages, ViewEditType.Percentage);
                        break;
                    }
                case ViewEditType._8Bit_Video:
                    {
                        LevelsAsString = StringsToBits.Get8BitVideoString(percentages, ViewEditType.Percentage);

                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// This converts the current text from oldType to newType. If any entry fails to parse, the
        /// converters return the text unchanged, so a malformed edit survives a view switch.
        /// </summary>
        private void SwitchContent(ViewEditType oldType, ViewEditType newType)
        {
            switch (newType)
            {
                case ViewEditType.Percentage:
                    {
                        LevelsAsString = StringsToBits.GetPercentageString(LevelsAsString, oldType);
                        break;
                    }
                case ViewEditType._8Bit_PC:
                    {
                        LevelsAsString = StringsToBits.Get8BitPC_String(LevelsAsString, oldType);
                        break;
                    }
                case ViewEditType._8Bit_Video:
                    {
                        LevelsAsString = StringsToBits.Get8BitVideoString(LevelsAsString, oldType);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        #endregion

        #region helper methods
        //for conveting bits into upto 2 decimal place percent string
        private string GetPercentages(CalLevels theLevels)
        {
            // Only set bits produce output, so an empty mask yields "". Two set bits give two
            // rounded percentages joined as "a, b".
            string returnVal = "";
            BitArray bits = theLevels.PatternMask;

            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i])
                {
                    if (returnVal == "")
                    {
                        // The mask's bit index is the level code. It is read as 8-bit or not from
                        // BitDepth, and as video or PC from IsVideo.
                        double value=Utility.GetPercentRoundedFromBit(i, theLevels.BitDepth==8, theLevels.IsVideo);
                        returnVal = value.ToString();
                    }
                    else
                    {
                        returnVal += ", " + Utility.GetPercentRoundedFromBit(i, theLevels.BitDepth == 8, theLevels.IsVideo).ToString();
                    }
                }
            }
            return returnVal;
        }
        #endregion

        /// <summary>
        /// This registers the new family with the configuration before selecting it. Selecting it
        /// sets EditLevelsName to "Untitled" and the text to "", because the mask starts empty.
        /// </summary>
        public void AddNewLevelsFamily()
        {
            //Create a new Family
            CalLevelsFamily newFam = new CalLevelsFamily() { Name = "Untitled", Edit = true };
            // The single mask is 256 bits long, one per 8-bit code, with none set.
            newFam.currentLevels = new CalLevels[]{new CalLevels() { BitDepth=8, IsVideo=true, 
                                            PatternMask = new BitArray(256, false)}};
            
            //Add to theLoader
            ConfigManager.AddLevelFamily(newFam);

            //Set to CurrentLevelFamily
            CurrentLevelFamily = newFam;

        }
        public void SaveLevelsFamily()
        {
            // A family not marked Edit is never changed or saved.
            if (!CurrentLevelFamily.Edit)
                return;
            //Change name to EditLevelsName
            CurrentLevelFamily.Name = EditLevelsName;

            //Calculate Patterns from Current Levels Family
            double[] percentAsDoubles=new double[0];
            // The text is first converted into percentage form from the current view type, then
            // parsed. Any entry that cannot be parsed ends the save without changing the levels or
            // writing to disk.
            try
            {
                //just make it pass strait through an exception if there is a problem
                percentAsDoubles = StringsToBits.StringToDoubleArray(
                    StringsToBits.GetPercentageString(LevelsAsString, CurrentViewEditOption.Type));
            }
            catch 
            {
                //If unable to parse input string, do not continue to save
                return;
            }

            BitArray PC_8Bit = new BitArray(256, false);
            BitArray Video_8Bit = new BitArray(256, false);
            BitArray VideoBlackEnabled_10Bit = new BitArray(1024, false);
            BitArray PC_10Bit = new BitArray(1024, false);

            bool pcAcceptable=false;
            bool videoAcceptable=false;
            // The save option decides which ranges are attempted. A range that is not attempted is
            // never reported on, even when the values lie outside it.
            if (CurrentLevelsSaveOption.Type == LevelsSaveType.PC ||
                CurrentLevelsSaveOption.Type == LevelsSaveType.Both)
            {
                //saving pc levels
                pcAcceptable = true;
            }

            if (CurrentLevelsSaveOption.Type == LevelsSaveType.Video ||
              CurrentLevelsSaveOption.Type == LevelsSaveType.Both)
            {
                //saving video Levels
                videoAcceptable = true;
            }

            //foreach percent value, see if it need to be excluded from video
            //if so, tell the user and stop saving video levels
            for (int i = 0; i < percentAsDoubles.Length; i++)
            {
                // Video accepts 0 to 110 inclusive. For example, with the Both option, "50, 105"
                // puts 50 in both ranges; 105 passes video but fails the PC check, so only the
                // video masks are saved.
                if (percentAsDoubles[i] < 0 || percentAsDoubles[i] > 110)
                {
                    // The first out-of-range value disables the range and shows one message. Later
                    // values still set bits in that range's arrays, but those arrays are then
                    // discarded.
                    if (videoAcceptable)
                    {
                        //False but tell the user only once
                        videoAcceptable = false;

                        if (percentAsDoubles[i] < 0)
                        {
                            MessageBox.Show("Could not create video levels. Values below 0% present");
                        }
                        if (percentAsDoubles[i] > 110)
                        {
                            MessageBox.Show("Could not create video levels. Values above 109% present");
                        }
                    }
                }
                else
                {
                    //this percenatage should be able to be added to video
                    Video_8Bit[Utility.GetBitFromPercent(percentAsDoubles[i], true, true)] = true;
                    // Each accepted percentage marks a bit in both the 8-bit (256) and the 10-bit
                    // (1024) mask, through GetBitFromPercent with the matching depth and range
                    // flags.
                    VideoBlackEnabled_10Bit[Utility.GetBitFromPercent(percentAsDoubles[i], false, true)] = true;
                }

                //PC Check
                if (percentAsDoubles[i] < 0 || percentAsDoubles[i] > 100)
                {
                    // PC accepts 0 to 100 inclusive and is checked separately from video, so one
                    // value can pass one range and fail the other.
                    if (pcAcceptable)
                    {
                        //False but tell the user only once
                        pcAcceptable = false;

                        if (percentAsDoubles[i] < 0)
                        {
                            MessageBox.Show("Could not create PC levels. Values below 0% present");
                        }
                        if (percentAsDoubles[i] > 100)
                        {
                            MessageBox.Show("Could not create PC levels. Values above 100% present");
                        }
                    }
                }
                else
                {
                    //this percenatage should be able to be added to PC Levels
                    PC_8Bit[Utility.GetBitFromPercent(percentAsDoubles[i], true, false)] = true;
                    PC_10Bit[Utility.GetBitFromPercent(percentAsDoubles[i], false, false)] = true;
                }
            }

            //Calculate Acceptable values
            List<CalLevels> _currentLevels = new List<CalLevels>();
            if (pcAcceptable)
            {
                CalLevels pcLevels_8 = new CalLevels()
                {
                    BitDepth = 8,
                    IsVideo = false,
                    PatternMask = PC_8Bit
                };
                CalLevels pcLevels_10 = new CalLevels()
                {
                    BitDepth = 10,
                    IsVideo = false,
                    PatternMask = PC_10Bit
                };

                // The list order is PC 8-bit, PC 10-bit, video 8-bit, video 10-bit, for whichever
                // ranges passed. Index 0 is therefore always an 8-bit mask, which is the one
                // SetLevelsStringFromCurrentFamily reads.
                _currentLevels.Add(pcLevels_8);
                _currentLevels.Add(pcLevels_10);
            }
            if (videoAcceptable)
            {
                CalLevels videoLevels_8 = new CalLevels()
                {
                    BitDepth = 8,
                    IsVideo = true,
                    PatternMask = Video_8Bit
                };
                CalLevels videoLevels_10 = new CalLevels()
                {
                    BitDepth = 10,
                    IsVideo = true,
                    PatternMask = VideoBlackEnabled_10Bit
                };

                _currentLevels.Add(videoLevels_8);
                _currentLevels.Add(videoLevels_10);
            }

            // The levels are replaced only when at least one range passed, so the family never
            // holds an empty array.
            if (pcAcceptable || videoAcceptable)
            {
                // When neither range passes, the family keeps its old levels and nothing is
                // written to disk.
                CurrentLevelFamily.currentLevels = _currentLevels.ToArray();
                ConfigManager.SaveLevelsToDisk();
                MessageBox.Show("Levels Saved");
            }
        }
        /// <summary>
        /// Afterwards the first remaining family is selected; if the list is now empty the selection is left as it is.
        /// </summary>
        public void RemoveCurrentLevel()
        {
            // The current family is passed by reference to the configuration for removal.
            this.ConfigManager.RemoveLevelFamily(CurrentLevelFamily);
            if (this.ConfigManager.SupportedLevelOptions.Count > 0)
                CurrentLevelFamily = this.ConfigManager.SupportedLevelOptions[0];
        }
        #endregion
        #region INotifyPropertyChanged Members
        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe in between
        /// cannot cause a call on null.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {            
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }

    #region Structs
        /// <summary>
        /// These are value types, so the array Contains checks in the option setters match by field
        /// values.
        /// </summary>
        public struct ViewEditStuct
        {
            public string Name { get; set; }
            public ViewEditType Type { get; set; }
        }
        public struct LevelsSaveStuct
        {
            public string Name { get; set; }
            public LevelsSaveType Type { get; set; }
        }
    #endregion
}
