/*
 * Builds the concrete ChildWindow for a ChildWindowTypes value, either for a fresh window or for
 * one restored from a ChildWindowSaved record. Both public entry points go through
 * GetActualChildWindow, which creates one ChildWindowBaseVM for the given history and passes it,
 * the history and the saved data to the chosen window's constructor. For several types the choice
 * also depends on a subtype that GetWindowSubType reads from the saved properties. With no saved
 * data that read fails and subType stays NOSUBTYPE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalMAN_Workflow
{
	public static class ChildWindowFactory
	{
		#region Initialize
		/// <summary>
		/// Static state shared by every caller; InitFacotry replaces both lists wholesale.
		/// </summary>
		private static List<ChartPropertiesDefinition> ChartProps;
		private static List<ChartPropertiesDefinition> ToolProps;

		public static void InitFacotry(List<ChartPropertiesDefinition> chartProps, List<ChartPropertiesDefinition> toolProps)
		{
			ChartProps = chartProps;
			ToolProps = toolProps;
		}
		#endregion

		/// <summary>
		/// New-window path: it passes null save data, so every subtype read fails. DELTAE then
		/// gives DeltaEWindow, GAMMA falls to GammaWindow, SETTINGS gives PreferencesWindow and
		/// EDITOR returns null.
		/// </summary>
		public static ChildWindow ItemTypesEnumToChildWindow(ChildWindowTypes itemType, DataHistoryReportPageBase dh,AppContext mainAppContext)
		{
			return GetActualChildWindow(itemType, null, dh, mainAppContext);
		}

		/// <summary>
		/// Restore path: the window type comes from saveData.ItemType, so saveData must not be null
		/// here, and the whole record goes to the window constructor.
		/// </summary>
		public static ChildWindow RestoreChildWindowSaved(ChildWindowSaved saveData,DataHistoryReportPageBase dh, AppContext mainAppContext)
		{		
			return GetActualChildWindow(saveData.ItemType, saveData, dh, mainAppContext);
		}

		private static ChildWindow GetActualChildWindow(ChildWindowTypes windowType,ChildWindowSaved saveData, DataHistoryReportPageBase dh, AppContext mainAppContext)
		{
			ChildWindow returnValue = null;
			// The view model is built before the switch, so it exists even when no case matches.
			// Its constructor throws ArgumentNullException for a null mainAppContext, and for a
			// ReportPage history it binds to report session data rather than the active
			// calibration session.
			ChildWindowBaseVM vm = new ChildWindowBaseVM(mainAppContext, dh);

			switch (windowType)
			{
				case ChildWindowTypes.BRIGHTNESS:
					returnValue = new BrightnessWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.DELTAE:
					bool isJND = false;
					ChartSubType subType;
					// JND_Window is picked only when a subtype was read and it equals DE_JND. A
					// missing property, a failed parse or any other subtype gives DeltaEWindow.
					if (GetWindowSubType(saveData, out subType))
					{
						isJND = subType == ChartSubType.DE_JND;
					}
					if (isJND)
					{
						returnValue = new JND_Window(vm, dh, saveData);
					}
					else
					{
						returnValue = new DeltaEWindow(vm, dh, saveData);
					}
					break;
				case ChildWindowTypes.GRAYSCALE:
					returnValue = new RGB_BalanceWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.GAMMA:
					// The return value is ignored here. NOSUBTYPE from missing data is not a
					// listed label, so it reaches the default GammaWindow; only LUMINANCE and JND
					// pick other windows.
					GetWindowSubType(saveData, out subType);
					switch (subType)
					{
						case ChartSubType.LUMINANCE:
							returnValue = new LuminanceWindow(vm, dh, saveData);
							break;
						case ChartSubType.JND:
							returnValue = new JND_Window(vm, dh, saveData);
							break;
						case ChartSubType.XYZ:
						case ChartSubType.CieLab:
						case ChartSubType.CieLUV:
						case ChartSubType.CIE31xyL:
						case ChartSubType.uvLuminance:
						case ChartSubType.RedGamma:
						case ChartSubType.GreenGamma:
						case ChartSubType.BlueGamma:
						case ChartSubType.GrayLog:
						case ChartSubType.RedLog:
						case ChartSubType.GreenLog:
						case ChartSubType.BlueLog:
						case ChartSubType.AllGammaOnly:
						// The listed subtypes are spelled out but share the default branch, so
						// they all produce GammaWindow.
						default:
							returnValue = new GammaWindow(vm, dh, saveData);
							break;
					}
					break;

				case ChildWindowTypes.LUMINANCE:
					returnValue = new LuminanceWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.JND:
					returnValue = new JND_Window(vm, dh, saveData);
					break;
				case ChildWindowTypes.GAMUT_CIE:
					returnValue = new CIE_ChartWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.GAMUT_CIE_3D:
					returnValue = new CIE_3D_ChartWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.GAMUT_LUMINANCE:
					returnValue = new GamutLuminanceWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.SPECTRUM:
					returnValue = new SpectrumWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.CCT:
					returnValue = new CCTWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.DATAGRID:
					returnValue = new DatagridWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.DISPLAY_DATAGRID:
					returnValue = new DisplayDatagridWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.PATTERN_WINDOW:
					returnValue = new PatternWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.DATAFIELD:
					returnValue = new DataFieldWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.LABEL:
					returnValue = new LabelWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.PASS_FAIL_LOGIC:
					returnValue = new PassFailWindow(vm, dh, saveData);
					break;
                case ChildWindowTypes.ACTIONBUTTON:
                    returnValue = new ActionButtonWindow(vm, dh, saveData);
                    break;
                case ChildWindowTypes.SLIDER:
                    returnValue = new SliderWindow(vm, dh, saveData);
                    break;
				case ChildWindowTypes.GRAPHIC:
					returnValue = new GraphicWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.TEXTAREA:
					returnValue = new TextWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.SETTINGS:
					bool isHardwareSettings = false;
					if (GetWindowSubType(saveData, out subType))
					{
						// Any of these four subtypes gives the same HardwareSettingsWindow that
						// the HARDWARE_SETTINGS type creates directly.
						isHardwareSettings = subType == ChartSubType.DARKCAL ||
							subType == ChartSubType.METERSETTINGS ||
							subType == ChartSubType.SOURCESETTINGS ||
							subType == ChartSubType.DISPLAYSETTINGS;
					}
					if (isHardwareSettings)
					{
						returnValue = new HardwareSettingsWindow(vm, dh, saveData);
					}
					else
					{
						// This branch is reached both for non-hardware subtypes and when no
						// subtype could be read; with no saved data subType is NOSUBTYPE, so the
						// default creates PreferencesWindow.
						switch (subType)
						{
							case ChartSubType.LICENSE:
								returnValue = new LicenseSettingsWindow(vm, dh, saveData);
								break;
							case ChartSubType.LOGGING:
								returnValue = new LoggingWindow(vm, dh, saveData);
								break;
							case ChartSubType.PREFERENCES:
							default:
								returnValue = new PreferencesWindow(vm, dh, saveData);
								break;
						}
					}
					break;
				case ChildWindowTypes.HARDWARE_SETTINGS:
					returnValue = new HardwareSettingsWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.LICENSING:
					returnValue = new LicenseSettingsWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.LOGGING:
					returnValue = new LoggingWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.PREFERENCES:
					returnValue = new PreferencesWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.EDITOR:
					// Unlike SETTINGS and GAMMA, EDITOR creates nothing unless a subtype was read,
					// so returnValue stays null for a fresh editor. A subtype that was read but is
					// not listed falls to MeterProfilerWindow.
					if (GetWindowSubType(saveData, out subType))
					{
						switch (subType)
						{
							case ChartSubType.REMOTE_EDITOR:
								returnValue = new Disc_IR_EditorWindow(vm, dh, saveData);
								break;
							case ChartSubType.COLOR_EDITOR:
								returnValue = new GamutTargetEditorWindow(vm, dh, saveData);
								break;
							case ChartSubType.ICC_Creator:
								returnValue = new ICC_CreatorWindow(vm, dh, saveData);
								break;
							case ChartSubType.PROFILE_EDITOR:
							default:
								returnValue = new MeterProfilerWindow(vm, dh, saveData);
								break;
						}
					}
					break;
				case ChildWindowTypes.DISC_IR_EDITOR:
					returnValue = new Disc_IR_EditorWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.ICC_CREATOR:
					returnValue = new ICC_CreatorWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.GAMUT_EDITOR:
					returnValue = new GamutTargetEditorWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.METER_PROFILER:
					returnValue = new MeterProfilerWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.DISPLAY_MATCHING_TOOL:
					returnValue = new DisplayMatchingWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.COLOR_COMPARATOR:
					returnValue = new ColorComparatorWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.UNIFORMITY:
					returnValue = new UniformityWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.dE_CrossCheck:
					returnValue = new DeltaE_CrossCheckWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.ECIDS_Check:
					returnValue = new ECIDS_CheckWindow(vm, dh, saveData);
					break;
				case ChildWindowTypes.CUSTOMERDATABASE:
					returnValue = new CustomerDatabaseWindow(vm, dh, saveData);
					break;
			}
			return returnValue;
		}

		/// <summary>
		/// Reports whether a subtype was found and parsed. subType is reset to NOSUBTYPE first, so
		/// callers have a defined value even when this returns false.
		/// </summary>
		private static bool GetWindowSubType(ChildWindowSaved saveData, out ChartSubType subType)
		{
			subType = ChartSubType.NOSUBTYPE;
			if (saveData != null && saveData.Properties != null)
			{
				// Takes the first property whose name equals SUBTYPE_KEY; later duplicates and
				// NestedProperties are not searched. Example: an entry with that name whose value
				// parses to DE_JND makes the DELTAE case pick JND_Window.
				ChildWindowSavedProperty prop = saveData.Properties.FirstOrDefault(prop1 => prop1.Name == SubTypeChartProperty.SUBTYPE_KEY);
				if (prop != null)
				{
					// The parse result becomes the return value; what subType holds after a failed
					// parse is left to Utility.EnumTryParse.
					return Cal.CalIO.Utility.EnumTryParse<ChartSubType>(prop.Value, out subType);
				}
			}
			return false;
		}
	}
}
