/*
 * Lets a properties panel pick one data provider type and one field from it, and saves and
 * restores that choice. Setting SelectedProviderType calls CreateProvider, which builds a fresh
 * BaseCalDataSource, data-binds it to a path under the IDataProviderPropSource context and
 * installs it through MyDataSource. The MyDataSource setter hooks change events, carries Precision
 * over and disposes the old source. Changes raised by the source flow back through
 * UpdateDataFieldsFromDataSource into ResetCurrentPropName, which keeps the chosen field valid
 * outside reports. SaveData writes provider, field key, format string and precision, and
 * RestoreData reads them back with the provider selected before the field, mapping legacy field
 * keys through the rename tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Data Provider (choosing a TS variable)
	/// </summary>
	public class DataProviderProperty : PropertiesControlVM, IDisposable
	{
		/// <summary>
		/// Older saved data stores the provider under this key; RestoreData reads it only when
		/// PROVIDER_KEY is absent, and SaveData never writes it.
		/// </summary>
		private const string SUBTYPE_KEY = "SubType";
		/// <summary>
		/// Holds the Key, not the display Value, of the chosen field.
		/// </summary>
		private const string FIELD_KEY = "Field";
		/// <summary>
		/// Key under which SaveData stores the provider enum name and where RestoreData looks
		/// first.
		/// </summary>
		private const string PROVIDER_KEY = "DataProvider";
		
		private const string FORMATSTRING_KEY = "FormatString";
		/// <summary>
		/// Stores MyDataSource.Precision as decimal text, which RestoreData parses back with
		/// int.TryParse.
		/// </summary>
		private const string DATAFIELD_PRECISION_KEY = "DATAFIELD_PRECISION_KEY";

		/// <summary>
		/// The owning context: it supplies IsInReport and TheAppContext and is the Source object of
		/// every binding path in CreateProvider. DisposeManaged clears it.
		/// </summary>
		private IDataProviderPropSource _DataProviderSource;

		/// <summary>
		/// Legacy-to-current field key renames, tried on every restore whose saved field key is not
		/// found, whatever the provider type. Lookups use the default case-sensitive comparer, so
		/// "de2000" maps to "dE2000" but "DE2000" maps to nothing.
		/// </summary>
		readonly private static Dictionary<string, string> oldGrayscale_Names = new Dictionary<string, string>{
		{ "X_"		   , "X"		},
		{ "Y_"		   , "Y"		},
		{ "Z_"		   , "Z"		},
		{ "Y"          , "Y"        },
		{ "Yabsolute"  , "Y_Absolute" },
		{ "Target__Y"  , "Target_Yn" },
		{ "de76"       , "dE76_LUV"  },
		{ "de94"       , "dE94"      },
		{ "de2000"     , "dE2000"    },
		{ "deUV"       , "dEuv"      },
		{ "Gamma"      , "GammaPoint"      },
		{ "GammaRed"   , "GammaPointRed"   },
		{ "GammaGreen" , "GammaPointGreen" },
		{ "GammaBlue"  , "GammaPointBlue"  },
		{ "TargetGamma", "Target_GammaPoint" },
		{ "Red_Yn"  , "Linear_Red"  },
		{ "Green_Yn", "Linear_Green"},
		{ "Blue_Yn" , "Linear_Blue" },
		{ "RedPercent"	, "Percent_Red"		},
		{ "GreenPercent", "Percent_Green"	},
		{ "BluePercent"	, "Percent_Blue"	}};

		/// <summary>
		/// Renames applied only when the restored provider is CUSTOMER. Several old keys collapse
		/// onto one new key, so FirstName, LastName and FullName all restore to Client_Name.
		/// </summary>
		readonly private static Dictionary<string, string> oldDB_Names = new Dictionary<string, string>{
		{ "FullName"	, "Client_Name"			},
		{ "LastName"	, "Client_Name"			},
		{ "FirstName"	, "Client_Name"			},
		{ "PhoneNumber1", "Client_Phone1"		},
		{ "PhoneNumber2", "Client_Phone2"		},
		{ "EmailAddress", "Client_Phone1"		},
		{ "StreetAddress", "Client_AddressLine1"},
		{ "City"		, "Client_City"			},
		{ "State"		, "Client_State"		},
		{ "Zip"			, "Client_Zip"			},
		{ "CityStateZip", "Client_CityStateZip"	}};

		/// <summary>
		/// Renames applied only when the restored provider is COMPANY.
		/// </summary>
		readonly private static Dictionary<string, string> oldCompany_Names = new Dictionary<string, string>{
					{ "CompanyName", "Identity_Name"},
					{ "AddressLine1", "Identity_AddressLine1" },
					{ "AddressLine2", "Identity_AddressLine2" },
					{ "AddressLine3", "Identity_CityStateZip" },
					{ "WebAddress", "Identity_URL" },
					{ "EmailAddress", "Identity_Email" },
					{ "CompanyPhone", "Identity_Phone1" },
					{ "CompanyAltPhone", "Identity_Phone2" },
					{ "CompanyNote", "Identity_Notes" }};

		/// <summary>
		/// Renames applied only when the restored provider is CALIBRATOR; FirstName, LastName and
		/// FullName all become Calibrator_Name, and both phone keys become Calibrator_Phone.
		/// </summary>
		readonly private static Dictionary<string, string> oldCalibrator_Names = new Dictionary<string, string>{
					{ "FirstName", "Calibrator_Name" },
					{ "LastName", "Calibrator_Name" },
					{ "FullName", "Calibrator_Name" },
					{ "CellPhone", "Calibrator_Phone" },
					{ "AltPhone", "Calibrator_Phone" },
					{ "IndividualEmail", "Calibrator_Email" },
					{ "CalibratorNote", "Calibrator_Notes" }};

		/// <summary>
		/// Provider choices offered to the UI. The first entry, default(DataProviderTypes), is the
		/// initial selection.
		/// </summary>
		public DataProviderTypes[] SupportedDataProviders { get; private set; }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DataProviderProperty"/> class.
		/// </summary>
		/// <param name="childContext">The child context.</param>
		public DataProviderProperty(IDataProviderPropSource childContext)
		{
			SupportedDataProviders = new[]
						{
							default(DataProviderTypes),

							DataProviderTypes.GAMUT,
							DataProviderTypes.GamutLuminanceRamps,
							DataProviderTypes.GamutSaturationRamps,

							DataProviderTypes.Cube,

							DataProviderTypes.ColorChecker,
							DataProviderTypes.Uniformity,
							
							DataProviderTypes.HARDWARE_CONNECTIONS,
							
							DataProviderTypes.METER,
							DataProviderTypes.SOURCE,
							DataProviderTypes.DISPLAY,

							DataProviderTypes.OPTION,
							DataProviderTypes.APP_PREFRENCES,
							
							DataProviderTypes.COMPANY,
							DataProviderTypes.CALIBRATOR, 
							DataProviderTypes.CUSTOMER,
							DataProviderTypes.CLIENT_LOCATION,
							DataProviderTypes.WORKSTATION,
							DataProviderTypes.RECORD_DISPLAY,

							DataProviderTypes.CalibrationRecord,
							DataProviderTypes.LICENSING,
							DataProviderTypes.DATETIME,
							DataProviderTypes.USER,
						};

												
			_DataProviderSource = childContext;
			
			// _SelectedProviderType already holds default(DataProviderTypes), so this assignment
			// equals the current value and the setter does not call CreateProvider.
			SelectedProviderType = SupportedDataProviders[0];

			// This explicit build is needed so that MyDataSource exists before the next statement
			// reads its CurrentPropertyName.
			CreateProvider();

			// kick off the build of DataFieldFormatString
			DataFieldFormatString = string.Format("{0}: {1}", MyDataSource.CurrentPropertyName.Value, "{0}");
		}

		/// <summary>
		/// Tells whether the owning context is a report. That flag switches binding paths and the
		/// editor context, and it stops ResetCurrentPropName from changing the field.
		/// </summary>
		public bool IsInReport {get { return _DataProviderSource.IsInReport;}}

		/// <summary>
		/// A null restoreData leaves every setting as it is. Otherwise the provider is restored
		/// first, then the field, the format string and the precision.
		/// </summary>
		public override void RestoreData(ChildWindowSaved restoreData)
		{
			if (restoreData != null)
			{
				DataProviderTypes recordedSubType = DataProviderTypes.GS;
				ChildWindowSavedProperty tempProperty;

				// PROVIDER_KEY is preferred, with SUBTYPE_KEY as the fallback, and GS is used when
				// the stored text does not parse as a DataProviderTypes name.
				tempProperty = restoreData.Properties.FindNode(PROVIDER_KEY);

				if (tempProperty != null)
				{
					if (!Utility.EnumTryParse(tempProperty.Value, out recordedSubType))
					{
						recordedSubType = DataProviderTypes.GS;
					}
				}
				else
				{
					tempProperty = restoreData.Properties.FindNode(SUBTYPE_KEY);

					if (!Utility.EnumTryParse(tempProperty.Value, out recordedSubType))
					{
						recordedSubType = DataProviderTypes.GS;
					}
				}

				bool translateOldDB_Names;
				bool translateOldCompany_Names;
				bool translateOldCalibrator_Names;
				// Assigning a different type rebuilds MyDataSource through the
				// SelectedProviderType setter, while the same type keeps the current source.
				SelectedProviderType = HandleUpdateToNewDB_Restore(restoreData, recordedSubType, out translateOldDB_Names, out translateOldCompany_Names, out translateOldCalibrator_Names);
				// This call must follow the provider assignment, because it searches the
				// PropertyNames of the source that assignment built.
				tempProperty = HandleUpdateToNewDB_FieldKey(restoreData, translateOldDB_Names, translateOldCompany_Names, translateOldCalibrator_Names);

				// When no format string was saved, the one built in the constructor or set earlier
				// is kept.
				tempProperty = restoreData.Properties.FindNode(FORMATSTRING_KEY);

				if (tempProperty != null)
				{
					DataFieldFormatString = tempProperty.Value;
				}

				// Precision is applied to the source that is current after the provider switch;
				// the MyDataSource setter also copies Precision onto any later replacement source.
				if (restoreData.Properties.TryFindNode(DATAFIELD_PRECISION_KEY, out tempProperty))
				{
					int restorePrecisionAsInt;
					if (int.TryParse(tempProperty.Value, out restorePrecisionAsInt))
					{
						MyDataSource.Precision = (uint)restorePrecisionAsInt;
					}
				}
			}
		}
		/// <summary>
		/// Returns restoredType unchanged and sets at most one flag. COMPANY, CALIBRATOR and
		/// CUSTOMER each enable their own rename table, and every other type leaves all three flags
		/// false.
		/// </summary>
		private DataProviderTypes HandleUpdateToNewDB_Restore(ChildWindowSaved restoreData, DataProviderTypes restoredType,
			out bool translateOldDB_Names, out bool translateOldCompany_Names, out bool translateOldCalibrator_Names)
		{
			translateOldDB_Names = false;
			translateOldCompany_Names = false;
			translateOldCalibrator_Names = false;
			switch (restoredType)
			{
				case DataProviderTypes.COMPANY:
					translateOldCompany_Names = true;
					break;
				case DataProviderTypes.CALIBRATOR:
					translateOldCalibrator_Names = true;
					break;
				case DataProviderTypes.CUSTOMER:
					translateOldDB_Names = true;
					break;
				default:
					break;
			}

			return restoredType;
		}
		/// <summary>
		/// Selects the field saved under FIELD_KEY. An exact key match wins. Otherwise the saved
		/// key goes to RestoreKey, the first available field (or an empty pair when there are none)
		/// becomes a placeholder, and the rename tables are tried, the grayscale table always and
		/// the others by flag, with each later successful translation overriding an earlier one.
		/// Nothing changes when FIELD_KEY, its value or PropertyNames is null. Returns the
		/// FIELD_KEY entry or null.
		/// </summary>
		private ChildWindowSavedProperty HandleUpdateToNewDB_FieldKey(ChildWindowSaved restoreData, bool translateOldDB_Names, bool translateOldCompany_Names, bool translateOldCalibrator_Names)
		{
			ChildWindowSavedProperty tempProperty = restoreData.Properties.FindNode(FIELD_KEY);
			if ((tempProperty != null) && (MyDataSource.PropertyNames != null) && (tempProperty.Value != null))
			{
				
				var matchingProperty = MyDataSource.PropertyNames.FirstOrDefault((tempNode) => (tempNode.Key == tempProperty.Value));

				// FirstOrDefault over KeyValuePair items returns a default pair with a null Key
				// when nothing matches, so a null Key here means no match.
				if (matchingProperty.Key != null)
				{
					MyDataSource.CurrentPropertyName = matchingProperty;
				}
				else
				{
					// negotiating a field provider in this way asynchronously can be problematic
					// we temporarily rely on an assumption
					// that the first available property every can be used as a placeholder for that frame until the 
					// target peroperty is avilable.  That will always be true for the static DB providers 
					// as well as templates which have been modified before getting into workflow.
					// And, the only wrinkle is if we create a user or style management provider, which need 
					// special attention anyway
					// relying on the following hooks:
					// BaseCalDataSource.RecalculateProperties() --  if _OurProviderProperty.RestoreKey != null 
					// if _OurProviderProperty.RestoreKey

					MyDataSource.RestoreKey = tempProperty.Value;

					if (MyDataSource.PropertyNames.Count > 0)
					{
						MyDataSource.CurrentPropertyName = MyDataSource.PropertyNames[0];
					}
					else
					{
						MyDataSource.CurrentPropertyName = new KeyValuePair<string, string>();
					}
			
					// for consistency w/ earlier design, we're not going to sweat "misses"
					TranslateOldName(tempProperty.Value, oldGrayscale_Names);

					if (translateOldDB_Names)
					{
						TranslateOldName(tempProperty.Value, oldDB_Names);
					}

					if (translateOldCompany_Names)
					{
						TranslateOldName(tempProperty.Value, oldCompany_Names);
					}
					if (translateOldCalibrator_Names)
					{
						TranslateOldName(tempProperty.Value, oldCalibrator_Names);
					}
				}
			}

			return tempProperty;
		}
		/// <summary>
		/// Looks oldName up in one rename table and selects the mapped key if it exists in the
		/// current PropertyNames. An unmapped name, or a mapped key the source lacks, leaves the
		/// current selection. Callers must ensure PropertyNames is non-null.
		/// </summary>
		private void TranslateOldName(string oldName, Dictionary<string, string> oldPairs)
		{
			if (oldPairs.ContainsKey(oldName))
			{
				string currentKey = oldPairs[oldName];

				var matchingProperty = MyDataSource.PropertyNames.FirstOrDefault((tempNode) => (tempNode.Key == currentKey));

				if (matchingProperty.Key != null)
				{
					MyDataSource.CurrentPropertyName = matchingProperty;
				}
			}
		}

		/// <summary>
		/// Writes four entries: the provider enum name, the field Key, the format string and the
		/// precision as text. SUBTYPE_KEY is never written, so the fallback in RestoreData only
		/// applies to data that lacks PROVIDER_KEY.
		/// </summary>
		public override void SaveData(ChildWindowSaved saveData)
		{
			saveData.Properties.Add(new ChildWindowSavedProperty(PROVIDER_KEY, SelectedProviderType.ToString()));
			saveData.Properties.Add(new ChildWindowSavedProperty(FIELD_KEY, MyDataSource.CurrentPropertyName.Key));
			saveData.Properties.Add(new ChildWindowSavedProperty(FORMATSTRING_KEY, DataFieldFormatString));
			saveData.Properties.Add(new ChildWindowSavedProperty(DATAFIELD_PRECISION_KEY, MyDataSource.Precision.ToString()));
		}

		/// <summary>
		/// Opens the user field editor on the reports manager inside a report and on the current
		/// workflow otherwise. This matches the two UserFieldSource paths that CreateProvider binds
		/// for the USER provider.
		/// </summary>
		public void PromptUserFields()
		{
			IUserFieldEditor userFieldEditor = UI_Provider.NewUserFieldEditor();
			if (_DataProviderSource.IsInReport)
			{
				userFieldEditor.DataContext = _DataProviderSource.TheAppContext.CurrentWorkflow.ReportsManager;
			}
			else
			{
				userFieldEditor.DataContext = _DataProviderSource.TheAppContext.CurrentWorkflow;
			}
			userFieldEditor.ShowDialog();
		}

		#region DataSource
		/// <summary>
		/// This is our current DataSource.  Whenever the SelectedProviderType is changed, this property is re-built.
		/// </summary>
		public BaseCalDataSource MyDataSource
		{
			get { return _MyDataSource; }
			// The equality check keeps a reassignment of the same instance from disposing it. The
			// new source is stored, subscribed and given the prior Precision, the change is
			// raised, and only then is the prior source unsubscribed and disposed. Setting null,
			// as DisposeManaged does, only releases the old source.
			private set
			{
				if (_MyDataSource != value)
				{
					var prior = _MyDataSource;
					_MyDataSource = value;

					if (_MyDataSource != null)
					{
						_MyDataSource.PropertyChanged += UpdateDataFieldsFromDataSource;
						if (prior != null)
						{
							_MyDataSource.Precision = prior.Precision;
						}
					}

					OnPropertyChanged("MyDataSource");

					if (prior != null)
					{
						prior.PropertyChanged -= UpdateDataFieldsFromDataSource;
						prior.Dispose();
					}
				}
			}
		}
		private BaseCalDataSource _MyDataSource;
		
		/// <summary>
		/// This reflects the data provider that's currently selected.  Each value will have its own data
		/// source
		/// </summary>
		public DataProviderTypes SelectedProviderType
		{
			get { return _SelectedProviderType; }
			set
			{
				// Only a real change rebuilds the source; reselecting the same type keeps the
				// current MyDataSource and its field.
				if (_SelectedProviderType != value)
				{
					_SelectedProviderType = value;
					OnPropertyChanged("SelectedProviderType");
					CreateProvider();
				}
			}
		}
		/// <summary>
		/// Backing field; writing it directly skips both the notification and CreateProvider.
		/// </summary>
		public DataProviderTypes _SelectedProviderType;

		/// <summary>
		/// A provider-specific data source is created for every data provider.
		/// </summary>
		private void CreateProvider()
		{
			Binding tempBinding = null;
			Binding localizerBinding = null;

			switch (SelectedProviderType)
			{
				// Database record providers: each one binds the provider property to one member of
				// CalibrationSessionInfo and also binds a Localizer from the app's CalDB.
				case DataProviderTypes.COMPANY:
					MyDataSource = new CalibrationsDB_CalDataSource();

					tempBinding = new Binding("CalibrationSessionInfo.Identity");

					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					localizerBinding = new Binding("TheAppContext.CalDB.Localizer");
					localizerBinding.Source = _DataProviderSource;
					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.LocalizerProperty, localizerBinding);
					break;
				case DataProviderTypes.CALIBRATOR:
					MyDataSource = new CalibrationsDB_CalDataSource();

					tempBinding = new Binding("CalibrationSessionInfo.Calibrator");

					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					localizerBinding = new Binding("TheAppContext.CalDB.Localizer");
					localizerBinding.Source = _DataProviderSource;
					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.LocalizerProperty, localizerBinding);
					break;
				case DataProviderTypes.CUSTOMER:
					MyDataSource = new CalibrationsDB_CalDataSource();

					tempBinding = new Binding("CalibrationSessionInfo.Client");

					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					localizerBinding = new Binding("TheAppContext.CalDB.Localizer");
					localizerBinding.Source = _DataProviderSource;
					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.LocalizerProperty, localizerBinding);
					break;
				case DataProviderTypes.CLIENT_LOCATION:
					MyDataSource = new CalibrationsDB_CalDataSource();

					tempBinding = new Binding("CalibrationSessionInfo.Location");

					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					localizerBinding = new Binding("TheAppContext.CalDB.Localizer");
					localizerBinding.Source = _DataProviderSource;
					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.LocalizerProperty, localizerBinding);
					break;
				case DataProviderTypes.WORKSTATION:
					MyDataSource = new CalibrationsDB_CalDataSource();

					tempBinding = new Binding("CalibrationSessionInfo.Workstation");

					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					localizerBinding = new Binding("TheAppContext.CalDB.Localizer");
					localizerBinding.Source = _DataProviderSource;
					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.LocalizerProperty, localizerBinding);
					break;
				case DataProviderTypes.RECORD_DISPLAY:
					MyDataSource = new CalibrationsDB_CalDataSource();

					tempBinding = new Binding("CalibrationSessionInfo.Display");

					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					localizerBinding = new Binding("TheAppContext.CalDB.Localizer");
					localizerBinding.Source = _DataProviderSource;
					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.LocalizerProperty, localizerBinding);
					break;
				// Binds the whole CalibrationSessionInfo rather than one of its members.
				case DataProviderTypes.CalibrationRecord:
					MyDataSource = new CalibrationsDB_CalDataSource();

					tempBinding = new Binding("CalibrationSessionInfo");

					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					localizerBinding = new Binding("TheAppContext.CalDB.Localizer");
					localizerBinding.Source = _DataProviderSource;
					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.LocalizerProperty, localizerBinding);
					break;
				// The date and time come from the report time inside a report and from the
				// workflow's open time otherwise.
				case DataProviderTypes.DATETIME:

					MyDataSource = new GenericNoisyCalDataSource();

					if (_DataProviderSource.IsInReport)
					{
						tempBinding = new Binding("TheAppContext.CurrentWorkflow.ReportsManager.ReportTime");
					}
					else
					{
						tempBinding = new Binding("TheAppContext.CurrentWorkflow.OpenDateTime");
					}
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);
					break;
				case DataProviderTypes.DISPLAY:

					MyDataSource = new GenericCalDataSource();
					
					tempBinding = new Binding("ChildCalContext.DisplayData");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;
				
				case DataProviderTypes.LICENSING:

					MyDataSource = new GenericCalDataSource();

					tempBinding = new Binding("TheAppContext.LicensedFeatures.CurrentPermissions");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;
				case DataProviderTypes.HARDWARE_CONNECTIONS:

					MyDataSource = new GenericCalDataSource();

					tempBinding = new Binding("TheAppContext.TheContextManager");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;
				
				case DataProviderTypes.METER:

					MyDataSource = new GenericCalDataSource();

					tempBinding = new Binding("ChildCalContext.MeterData");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;
				
				case DataProviderTypes.OPTION:

					// OPTION and APP_PREFRENCES sources receive TheAppContext at construction in
					// addition to the binding.
					MyDataSource = new OptionsCalDataSource(_DataProviderSource.TheAppContext);

					tempBinding = new Binding("ChildCalContext.Options");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;
				case DataProviderTypes.APP_PREFRENCES:

					MyDataSource = new CalUIPerfsDataSource(_DataProviderSource.TheAppContext);

					tempBinding = new Binding("ChildCalContext.Options.UI_Options");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;
				case DataProviderTypes.SOURCE:

					MyDataSource = new GenericCalDataSource();

					tempBinding = new Binding("ChildCalContext.SourceData");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;
				
				// Follows the same report/workflow split as PromptUserFields.
				case DataProviderTypes.USER:

					MyDataSource = new GenericCalDataSource();

					if (_DataProviderSource.IsInReport)
					{
						tempBinding = new Binding("TheAppContext.CurrentWorkflow.ReportsManager.UserFieldSource");
					}
					else
					{
						tempBinding = new Binding("TheAppContext.CurrentWorkflow.UserFieldSource");
					}
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;

				/////////////////////////////////////////////////
				// data providers
				/////////////////////////////////////////////////
				case DataProviderTypes.GAMUT:

					MyDataSource = new CalDataSetDataSource();

					tempBinding = new Binding("ChildCalContext.Data.GamutData");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;

				// GS is handled here even though it is not named in SupportedDataProviders,
				// because RestoreData falls back to it.
				case DataProviderTypes.GS:

					MyDataSource = new CalDataSetDataSource();

					tempBinding = new Binding("ChildCalContext.Data.GrayScaleData");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;

				case DataProviderTypes.GamutLuminanceRamps:

					MyDataSource = new CalDataSetDataSource();

					tempBinding = new Binding("ChildCalContext.Data.GamutLuminanceData");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;

				case DataProviderTypes.GamutSaturationRamps:

					MyDataSource = new CalDataSetDataSource();

					tempBinding = new Binding("ChildCalContext.Data.GamutSaturationData");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;

				case DataProviderTypes.Cube:

					MyDataSource = new CalDataSetDataSource();

					tempBinding = new Binding("ChildCalContext.Data.CubeData");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;

				case DataProviderTypes.ColorChecker:

					MyDataSource = new CalDataSetDataSource();

					tempBinding = new Binding("ChildCalContext.Data.ColorCheckerData");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;

				case DataProviderTypes.Uniformity:

					MyDataSource = new CalDataSetDataSource();

					tempBinding = new Binding("ChildCalContext.Data.UniformityData");
					tempBinding.Source = _DataProviderSource;

					BindingOperations.SetBinding(MyDataSource, CalibrationsDB_CalDataSource.CalDataSourceProviderProperty, tempBinding);

					break;

				// Any other type, including a value that matches no case, gets an unbound
				// GenericCalDataSource.
				default:
					MyDataSource = new GenericCalDataSource();
					break;
			}

			// Tells the UI the field list changed, then makes sure the selected field belongs to
			// the new source.
			OnPropertyChanged("DataFields");
			ResetCurrentPropName();
		}

		/// <summary>
		/// Runs on every change of the current source. DataFields is re-raised only for
		/// PropertyNames, but the field selection is rechecked every time. If the selection made
		/// there raises another change, the next pass finds the key and changes nothing.
		/// </summary>
		private void UpdateDataFieldsFromDataSource(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "PropertyNames")
			{
				OnPropertyChanged("DataFields");
			}
			ResetCurrentPropName();
		}

		/// <summary>
		/// at this time a data prop just uses the name of the data time.  That may not be robust enough, but it is
		/// compatible w/ previous behavior.
		/// in constructor:
		/// the ugly string by default is the same as the current property name
		/// and a couple of other things need to be inited.
		/// </summary>
		private void ResetCurrentPropName()
		{
			// Outside reports, a current key that is absent from the list is replaced by the first
			// field, or by an empty pair when the list is empty; for example, after a provider
			// switch, a key the new source lacks gives way to its first field. Inside reports, and
			// while PropertyNames is null, the selection is left alone.
			var tempNames = _MyDataSource.PropertyNames;

			if (tempNames != null)
			{
				if (! _DataProviderSource.IsInReport)
				{
					if (!tempNames.Any((propName) => (propName.Key == MyDataSource.CurrentPropertyName.Key)))
					{
						if (tempNames.Count > 0)
						{
							MyDataSource.CurrentPropertyName = tempNames[0];
						}
						else
						{
							MyDataSource.CurrentPropertyName = new KeyValuePair<string, string>();
						}
					}
				}
			}
		}
 #endregion


		/// <summary>
		/// The DataFieldFormatString lets us provide formatting relative to our special function, while the DataField
		/// collection above let's us know what options are available
		///  </summary>
		public string DataFieldFormatString
		{
			get { return _DataFieldFormatString; }
			set
			{
				if (_DataFieldFormatString != value)
				{
					_DataFieldFormatString = value;
					OnPropertyChanged("DataFieldFormatString");
				}
			}
		}
		private string _DataFieldFormatString;

		#region Dispose
		/// <summary>
		/// Assigning null runs the MyDataSource setter, which unsubscribes and disposes the current
		/// source. The context reference is dropped after that, and the base cleanup runs last.
		/// </summary>
		protected override void DisposeManaged()
		{
			MyDataSource = null;
			_DataProviderSource = null;
			
			base.DisposeManaged();
		}
		#endregion

		#region reporting support
		/// <summary>
		/// Joins the localized provider enum name and the current field's display Value with a dot.
		/// It uses Value, whereas SaveData persists Key.
		/// </summary>
		public string AsNameSpaceString()
		{
			return Localizer.LOC(SelectedProviderType.ToString()) + "." + MyDataSource.CurrentPropertyName.Value;
		}

		#endregion
	  }
}
