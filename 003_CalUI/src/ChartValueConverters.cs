/*
 * Converters that combine several bound values: one reduces visibilities to a single Visibility,
 * and the rest filter a bound list of gamma formulas, gamuts, sources, run types or displays
 * against license data passed as the second binding value. Each license converter takes the items
 * from values[0] and the license object from values[1], walks the items once and builds a new
 * collection, leaving the input untouched. They differ in what they keep: gamma and run-type
 * filtering pass items that have no license entry, while gamut, source and display filtering keep
 * only items with a matching license. Failures inside the filtering are caught and answered with a
 * fallback value instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using CalMAN_Workflow;
using System.Windows.Controls;
using Cal.CalIO;

namespace CalUI
{
    public class MultiAndVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Acts as a logical AND of visibilities: any Hidden or Collapsed value collapses the
        /// result, unset and non-Visibility values are skipped, and an all-unset input gives
        /// Visible.
        /// </summary>
        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            foreach( object value in values )
            {
                if( value == DependencyProperty.UnsetValue )
                {
                    continue;
                }
                if( value.GetType() == typeof( Visibility ) )
                {
                    Visibility visibiltiy = ( Visibility )value;
                    if( visibiltiy == Visibility.Hidden || visibiltiy == Visibility.Collapsed )
                    {
                        // Hidden is folded into Collapsed, so the target gives up its layout space
                        // either way.
                        return Visibility.Collapsed;
                    }
                }
            }
            return Visibility.Visible;
        }

        public object[] ConvertBack( object value, Type[ ] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new Exception( "Not implemented" );
        }
        #endregion

    }

    // we filter the output by the available gamma licences.
    // if any other combination is set we would want to send an array as binding, which is dirty and supports only the compiler logic
    public class LicenseGammaConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // This empty array is returned while any binding source is still unset.
            GammaFormulas?[ ] gammaArray = new GammaFormulas?[ 0 ];
            foreach( object value in values )
            {
                if( value == DependencyProperty.UnsetValue )
                {
                    return gammaArray;
                }
            }
            try
            {
                // Accepts either a nullable or a plain GammaFormulas array; plain values are
                // lifted to nullable so both go through the same loop, and any other input type
                // returns the empty array.
                if( values[ 0 ].GetType() == typeof( GammaFormulas?[ ] ) )
                {
                    gammaArray = values[ 0 ] as GammaFormulas?[ ];
                }
                else if( values[ 0 ].GetType() == typeof( GammaFormulas[ ] ) )
                {
                    GammaFormulas[ ] array = values[ 0 ] as GammaFormulas[ ];
                    gammaArray = array.Select( gamma => ( GammaFormulas? )gamma ).ToArray();
                }
                else
                    return gammaArray;
                GammaLicenses licenseInfo = values[ 1 ] as GammaLicenses;
                bool useLicenseCheck = true;
                if( !useLicenseCheck )
                    return gammaArray;
                List<GammaFormulas?> gammaList = new List<GammaFormulas?>();

                foreach( GammaFormulas? gammaFormula in gammaArray )
                {
                    if( gammaFormula.HasValue )
                    {
                        // License entries are keyed by the formula's integer enum value. Example:
                        // for [A, null, B], where A has a disabled entry and B has none, the
                        // result is [null, B].
                        if( licenseInfo.LicensedGammas.ContainsKey( ( int )gammaFormula.Value ) )
                        {

                            // the dictionary contains the key, so add it only if enabled.
                            if( licenseInfo.LicensedGammas[ ( int )gammaFormula.Value ].Enabled )
                                gammaList.Add( gammaFormula );
                        }
                        else
                        {

                            gammaList.Add( gammaFormula ); // Nullable<> 
                        }
                    }
                    else
                    {
                        // Null entries are kept as they are.
                        gammaList.Add( gammaFormula ); // Nullable<> 
                    }
                }
                return gammaList.ToArray();
            }
            catch
            {
                // Returns the array as converted so far, unfiltered, for example when licenseInfo
                // is null.
                return gammaArray;
            }
        }

        public object[] ConvertBack( object value, Type[ ] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new Exception( "Not implemented" );
        }

        #endregion
    }
    // we filter the output by the available gamut licences.
    public class LicenseGamutConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Expects values[0] as a gamut list or a single gamut, values[1] as GamutLicenses and
        /// values[2] as the bool that decides whether editable items are shown.
        /// </summary>
        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            IList<CalGamut> calGamutArray = new List<CalGamut>();
            foreach( object value in values )
            {
                if( value == DependencyProperty.UnsetValue )
                {
                    return calGamutArray;
                }
            }
            try
            {
                if( values[ 0 ] is IList<CalGamut> )
                {
                    calGamutArray = values[ 0 ] as IList<CalGamut>;
                }
                // A single gamut is wrapped in a one-item list, so the loop below handles both
                // shapes.
                if( values[ 0 ] is CalGamut )
                {
                    calGamutArray = new List<CalGamut> { values[ 0 ] as CalGamut };
                }

                GamutLicenses licenseInfo = values[ 1 ] as GamutLicenses;
                // values[2] must be a boxed bool; anything else throws into the catch, which
                // returns the gamuts unfiltered.
                bool showOperatorItems = ( bool )values[ 2 ];

                bool useLicenseCheck = true;
                if( !useLicenseCheck )
                    return calGamutArray;
                List<CalGamut> gammaList = new List<CalGamut>();
                foreach( var tempGamut in calGamutArray )
                {
                  
                    // Editable gamuts bypass licensing and appear only when operator items are
                    // shown; the rest need a license whose Key matches and which is enabled.
                    if( ( tempGamut.Editable ) )
                    {
                        if( showOperatorItems )
                        {
                            gammaList.Add( tempGamut );
                        }
                    }
                    else
                    {
                        // Linear search over the license values by Key, so each gamut costs one
                        // pass over the licenses.
                        GamutLicense gamutLicense = licenseInfo.LicensedGamuts.Values.FirstOrDefault( GamutLicense => GamutLicense.Key == tempGamut.Key );
                        if( gamutLicense != null && gamutLicense.Enabled )
                        {
                            gammaList.Add( tempGamut );
                        }
                    }

                }
                calGamutArray = gammaList.ToArray();
            }
            catch
            {
                return calGamutArray;
            }
            return calGamutArray;
        }

        public object[] ConvertBack( object value, Type[ ] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new Exception( "Not implemented" );
        }

        #endregion
    }

    // we filter the output by the available source licences.
    public class LicenseSourcesConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Keeps each wrapped source whose SourceKey has any license entry, whether enabled or not.
        /// A missing list or license object throws inside the try and yields an empty list.
        /// </summary>
        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            try
            {
                // lean on input data to not convert the type again.
                List<SourceInitObjectWrapper> sourceObjects = values[ 0 ] as List<SourceInitObjectWrapper>;
                SourceLicenses licenseInfo = values[ 1 ] as SourceLicenses;
                List<SourceInitObjectWrapper> tmpList = new List<SourceInitObjectWrapper>();

                foreach( var tempSource in sourceObjects )
                {
                    SourceLicense sourceLicense = licenseInfo.LicensedSources.Values.FirstOrDefault( SourceLicense => SourceLicense.Key == tempSource.SourceInit.SourceKey );
                    if( sourceLicense != null )
                        tmpList.Add( tempSource );
                }
                return tmpList;
            }
            catch
            {
                return new List<SourceInitObjectWrapper>();
            }
        }

        public object[] ConvertBack( object value, Type[ ] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new Exception( "Not implemented" );
        }

        #endregion
    }

    // we filter the output by the available run type licences.
    public class LicenseRunTypeConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // This empty array is returned while a binding source is unset.
            IList<RunType> runTypeArray = new RunType[ 0 ];
            foreach( var item in values )
            {
                if( item == DependencyProperty.UnsetValue )
                {
                    return runTypeArray;
                }
            }
            try
            {
                runTypeArray = values[ 0 ] as IList<RunType>;
                RunTypeLicenses licenseInfo = values[ 1 ] as RunTypeLicenses;
                List<RunType> runTypeList = new List<RunType>();
                foreach( RunType runType in runTypeArray )
                {
                    // Run types without a license entry pass through; listed ones pass only when
                    // enabled.
                    if( licenseInfo.LicensedRunTypes.ContainsKey( runType ) )
                    {
                        if( licenseInfo.LicensedRunTypes[ runType ].Enabled )
                        {
                            runTypeList.Add( runType );
                        }
                    }
                    else
                    {
                        runTypeList.Add( runType );
                    }
                }
                return runTypeList.ToArray();
            }
            catch
            {
                // Returns values[0] as cast, unfiltered.
                return runTypeArray;
            }
        }

        public object[] ConvertBack( object value, Type[ ] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new Exception( "Not implemented" );
        }

        #endregion
    }

    public class LicenseDisplaysConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        /// <summary>
        /// Keeps displays whose DisplayKey matches any license entry, without checking Enabled. A
        /// null or non-list values[0] gives an empty list without throwing, while a missing license
        /// object throws on the first display and is caught.
        /// </summary>
        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            try
            {
                List<DisplayInitObjectWrapper> displayList = values[0] as List<DisplayInitObjectWrapper>;
                DisplayLicenses displayLicenses = values[1] as DisplayLicenses;
                List<DisplayInitObjectWrapper> tmpList = new List<DisplayInitObjectWrapper> ();
                if (displayList != null)
                {
                    foreach (var tempDisplay in displayList)
                    {
                        DisplayLicense displayLicense = displayLicenses.LicensedDisplays.Values.FirstOrDefault(DisplayLicense => DisplayLicense.Key == tempDisplay.DisplayInitObject.DisplayKey);
                        if (displayLicense != null)
                        {
                            tmpList.Add(tempDisplay);
                        }
                    }
                }
                return tmpList;
            }catch
            {
                // The catch returns an empty Array[] rather than a list.
                return new Array[0];
            }
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new Exception( "Not implemented" );
        }
        #endregion
    }

}
