/*
 * Builds WPF fixed documents from report pages and either sends them to a printer or saves them as
 * PDF by way of an in-memory XPS package. PrintReport and SaveReportAsPDF build one page per entry
 * in a report's History at the report's page size, while PrintDataHistory builds a single
 * landscape page from the current layout. BuildReportDoc gives every page the nesting
 * marginCanvas, then reportCanvas, then contentCanvas, and UpdateDocForMargin reaches into that
 * exact nesting by child index to fit each page to the printer's imageable area. Every built
 * document is stored in mainAppContext.FixedDoc, replacing whatever was there before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using CalAppPlatform;
using System.Windows.Controls;
using System.Printing;
using System.Windows.Documents;
using System.Windows;
using System.Threading;
using System.Windows.Media;
using System.IO.Packaging;
using Cal.CalIO;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.IO;
using Cal.CalDB;
using System.Windows.Input;
using System.Windows.Markup;
using DravoTia;

namespace CalUI
{
    public static class CalPrintEX
    {
        /// <summary>
        /// Builds the document before the print dialog opens and keeps the wait cursor only while
        /// building, so the dialog itself appears with the normal cursor. Any failure is logged and
        /// shown with the PRINT_ERROR text, with the exception message put in place of "{0}".
        /// </summary>
        public static void PrintReport(Report newReport, Window1VM mainAppContext)
        {
            try
            {
                System.Windows.Input.Cursor oldCursor = System.Windows.Application.Current.MainWindow.Cursor;
                System.Windows.Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
                //Ask the user where to print and the printer settings
                PrintDialog myDialog = new PrintDialog();
                myDialog.UserPageRangeEnabled = true;
              
                int pageWidth = newReport.PageSizeProp.PageWidth;
                int pageHeight = newReport.PageSizeProp.PageHeight;

                // The dialog size is swapped for landscape: with PageWidth 1056, PageHeight 816
                // and IsLandscape set, the media becomes 816 by 1056 and the orientation carries
                // the rotation.
                int dlgPageWidth = newReport.PageSizeProp.IsLandscape ? newReport.PageSizeProp.PageHeight : newReport.PageSizeProp.PageWidth;
                int dlgPageHeight = newReport.PageSizeProp.IsLandscape ? newReport.PageSizeProp.PageWidth : newReport.PageSizeProp.PageHeight;

                myDialog.PrintTicket.PageMediaSize = new PageMediaSize(dlgPageWidth, dlgPageHeight);
                myDialog.PrintTicket.PageOrientation = (newReport.PageSizeProp.IsLandscape) ? System.Printing.PageOrientation.Landscape :
                    System.Printing.PageOrientation.Portrait;
                PrintCapabilities capabilities = myDialog.PrintQueue.GetPrintCapabilities(myDialog.PrintTicket);

                //Abundon the last save PDF doc
                mainAppContext.FixedDoc = BuildReportDoc(newReport.History.ToList(), mainAppContext, new Size(pageWidth, pageHeight), new Size(pageWidth, pageHeight));

                System.Windows.Application.Current.MainWindow.Cursor = oldCursor;
                if (myDialog.ShowDialog() == true)
                {
                    // Capabilities are read again after the dialog because the user may have
                    // picked a different printer or changed the ticket, which changes the
                    // imageable area.
                    capabilities = myDialog.PrintQueue.GetPrintCapabilities(myDialog.PrintTicket);
                    UpdateDocForMargin(mainAppContext.FixedDoc, new Size(pageWidth, pageHeight), newReport.PageSizeProp.IsLandscape, capabilities);
                    myDialog.PrintDocument(mainAppContext.FixedDoc.DocumentPaginator, newReport.TitleProp.Title);
                }
            }
            catch (Exception ex)
            {
                AppLogger.WriteExceptionMessage(ex);
                UI_IUserInteraction.ShowUserMessage(Util.LOC("PRINT_ERROR").Replace("{0}", ex.Message), "", System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Nothing is built until the user confirms the dialog. The inner try keeps the cursor
        /// reset in its finally block, and the outer try covers the dialog setup.
        /// </summary>
        public static void PrintDataHistory(DataHistory currentLayout, Window1VM mainAppContext, string title)
        {
            try
            {
                //Ask the user where to print and the printer settings
                PrintDialog myDialog = new PrintDialog();
                myDialog.UserPageRangeEnabled = true;

                // Letter size at 96 units per inch: 96 × 11 = 1056 wide and 96 × 8.5 = 816 high.
                double xpsMaximumMediaWidth = Math.Floor(96 * 11.0);
                double xpsMaximumMediaHeight = Math.Floor(96 * 85.0 / 10.0);

                int pageWidth = (int)xpsMaximumMediaWidth; 
                int pageHeight = (int)xpsMaximumMediaHeight;

                int dlgPageWidth = pageWidth;
                int dlgPageHeight = pageHeight;

                // Media is given as 816 by 1056, the portrait shape, while the Landscape
                // orientation turns it.
                myDialog.PrintTicket.PageMediaSize = new PageMediaSize(xpsMaximumMediaHeight, xpsMaximumMediaWidth);
                myDialog.PrintTicket.PageOrientation = PageOrientation.Landscape;
               
                PrintCapabilities capabilities = myDialog.PrintQueue.GetPrintCapabilities(myDialog.PrintTicket);

                if (myDialog.ShowDialog() == true)
                {
                    Mouse.SetCursor(Cursors.Wait);
                    try
                    {
                        // The content size is the application canvas size, so the on-screen layout
                        // is scaled to fill the 1056 by 816 page.
                        mainAppContext.FixedDoc = BuildReportDoc(new List<DataHistoryReportPageBase>() { currentLayout }, mainAppContext,
                            new Size(dlgPageWidth, dlgPageHeight),
                            new Size(mainAppContext.CanvasWidth, mainAppContext.CanvasHeight));
                        capabilities = myDialog.PrintQueue.GetPrintCapabilities(myDialog.PrintTicket);
                        UpdateDocForMargin(mainAppContext.FixedDoc, new Size(dlgPageWidth, dlgPageHeight), true, capabilities);
                        myDialog.PrintDocument(mainAppContext.FixedDoc.DocumentPaginator, title);
                    }
                    catch (Exception ex)
                    {
                        AppLogger.WriteExceptionMessage(ex);
                        UI_IUserInteraction.ShowUserMessage(Util.LOC("PRINT_ERROR").Replace("{0}", ex.Message), "", System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    finally { Mouse.SetCursor(Cursors.Arrow); }
                }
            }
            catch (Exception ex)
            {
                AppLogger.WriteExceptionMessage(ex);
                UI_IUserInteraction.ShowUserMessage(Util.LOC("PRINT_ERROR").Replace("{0}", ex.Message), "", System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds the document before asking for a file name, so cancelling the dialog still
        /// replaces FixedDoc. Build failures are only logged here, and a failed conversion reports
        /// its own message in DoSaveReportAsPDF.
        /// </summary>
        public static void SaveReportAsPDF(Report newReport, Window1VM mainAppContext)
        {
            try
            {
                //Ask where to save the PDF file
                Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.InitialDirectory = mainAppContext.ConfigManager.UsersFileInfo.AllXmlNodes["REPORTS"];
                sfd.AddExtension = true;
                sfd.DefaultExt = ".pdf";
                sfd.Filter = "PDF|*.pdf";
                // Slashes in the short date become underscores so the date can sit inside a file
                // name.
                sfd.FileName = newReport.ParentWorkflow.TitleProp.Title + "-" + DateTime.Now.ToShortDateString().Replace("/", "_");

                int pageWidth = newReport.PageSizeProp.PageWidth;
                int pageHeight = newReport.PageSizeProp.PageHeight;

                Mouse.SetCursor(Cursors.Wait);
                try
                {
                    //Abundon the last save PDF doc
                    mainAppContext.FixedDoc = BuildReportDoc(newReport.History.ToList(), mainAppContext, new Size(pageWidth, pageHeight), new Size(pageWidth, pageHeight));

                    if (sfd.ShowDialog() == true)
                        DoSaveReportAsPDF(mainAppContext.FixedDoc, sfd.FileName);
                }
                catch (Exception ex)
                {
                    AppLogger.WriteExceptionMessage(ex);
                }
                finally { Mouse.SetCursor(Cursors.Arrow); }
            }
            catch (Exception ex)
            {
                UI_IUserInteraction.ShowUserMessage(Util.LOC("PDF_ERROR").Replace("{0}", ex.Message), "", System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Makes one FixedPage per entry in pageList. contentCanvas is laid out at ContentSize and
        /// scaled to pageSize, and the outer canvases are sized to pageSize.
        /// </summary>
        static FixedDocument BuildReportDoc(List<DataHistoryReportPageBase> pageList, AppContext mainAppContext, Size pageSize, Size ContentSize)
        {
            FixedDocument reportDoc = new FixedDocument();
            reportDoc.DocumentPaginator.PageSize = pageSize;
            foreach (DataHistoryReportPageBase page in pageList)
            {
                FixedPage canvasPage = new FixedPage();
                PrintableWorkflowCanvas contentCanvas = new PrintableWorkflowCanvas() { Name = "contentCanvas" };
                Canvas reportCanvas = new Canvas() { Name = "reportCanvas" };
                Canvas marginCanvas = new Canvas() { Name = "marginCanvas" };

                contentCanvas.Width = ContentSize.Width;
                contentCanvas.Height = ContentSize.Height;
                reportCanvas.Width = pageSize.Width;
                reportCanvas.Height = pageSize.Height;
                marginCanvas.Width = pageSize.Width;
                marginCanvas.Height =  pageSize.Height;

                marginCanvas.Children.Add(reportCanvas);
                reportCanvas.Children.Add(contentCanvas);

                //Stretch the content to fit the report
                TransformGroup tg = new TransformGroup();
                // Scales each axis on its own: content 1200 by 900 on a 1056 by 816 page gives
                // 0.88 and about 0.907, so the aspect ratio may change.
                ScaleTransform t = new ScaleTransform(pageSize.Width/ContentSize.Width,
                    pageSize.Height/ContentSize.Height);
                tg.Children.Add(t);
                contentCanvas.LayoutTransform = tg;

                PageContent pageContent = new PageContent();

                //Exclude the Tag view window
                List<ChildWindow> windowSource = new List<ChildWindow>();
                // Tag view and tag view configuration windows are left out of the printed page.
                foreach (ChildWindow cw in page.ChildWindows) 
                { if (cw.ItemType != ChildWindowTypes.TagView && cw.ItemType != ChildWindowTypes.TagViewConfig) windowSource.Add(cw); };
                contentCanvas.ChildWindowSource = windowSource;

                canvasPage.Children.Add(marginCanvas);
                Size sizePaper = new Size(reportCanvas.Width, reportCanvas.Height);
                // Measure, Arrange and UpdateLayout run before the page joins the document, so the
                // canvas has its final size and children when it is paginated.
                canvasPage.Measure(sizePaper);
                canvasPage.Arrange(new Rect(new Point(), sizePaper));
                canvasPage.UpdateLayout();
               
                ((IAddChild)pageContent).AddChild(canvasPage);
                reportDoc.Pages.Add(pageContent);
            }
            return reportDoc;
        }

        /// <summary>
        /// Sets the paginator size to the printer's imageable extent. It then scales each
        /// reportCanvas by extent over pageSize and moves it to the imageable origin. Example: a
        /// 1000 by 780 extent on a 1056 by 816 page scales by about 0.947 and 0.956.
        /// </summary>
        static void UpdateDocForMargin(FixedDocument reportDoc, Size pageSize, bool isLandscape, PrintCapabilities capabilities)
        {
            reportDoc.DocumentPaginator.PageSize = new Size(capabilities.PageImageableArea.ExtentWidth, capabilities.PageImageableArea.ExtentHeight);

            double wWidth = capabilities.PageImageableArea.ExtentWidth / pageSize.Width;
            double wHeight = capabilities.PageImageableArea.ExtentHeight / pageSize.Height;

            double offsetX = capabilities.PageImageableArea.OriginWidth;
            double offsetY = capabilities.PageImageableArea.OriginHeight;
            foreach (PageContent pageContent in reportDoc.Pages)
            {
                try
                {
                    // Relies on the nesting built by BuildReportDoc, where marginCanvas is the
                    // FixedPage's first child and reportCanvas is its first child.
                    Canvas marginCanvas = (Canvas)pageContent.Child.Children[0];
                    Canvas reportCanvas = (Canvas)marginCanvas.Children[0];
                    TransformGroup tg = new TransformGroup();
                    ScaleTransform t = new ScaleTransform(wWidth, wHeight);
                    tg.Children.Add(t);
                    reportCanvas.LayoutTransform = tg;

                    Canvas.SetTop(reportCanvas, offsetY);
                    Canvas.SetLeft(reportCanvas, offsetX);
                    marginCanvas.UpdateLayout();

                    Size sizePaper = new Size(capabilities.PageImageableArea.ExtentWidth, capabilities.PageImageableArea.ExtentHeight);
                    pageContent.Measure(sizePaper);
                    pageContent.Arrange(new Rect(new Point(), sizePaper));
                    pageContent.UpdateLayout();
                }
                catch { }
            }
        }

        /// <summary>
        /// Writes the paginated document into an in-memory XPS package, converts that stream to
        /// PDF, and writes the bytes to fileName, creating or overwriting it. Any failure is logged
        /// and shown with ERROR_SAVE_PDF.
        /// </summary>
        static void DoSaveReportAsPDF(FixedDocument reportDoc, string fileName)
        {
            DravoTia.Converter.Initialize("YOUR-NIXPS-LICENSE-KEY");
           
            try
            {
                using (MemoryStream xpsMemoryStream = new MemoryStream())
                {
                    Package package = Package.Open(xpsMemoryStream, FileMode.Create);
                    XpsDocument xpsDoc = new XpsDocument(package);
                    XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(xpsDoc);

                    writer.Write(reportDoc.DocumentPaginator);
                    // The XPS document and package are closed before conversion so all parts are
                    // written into xpsMemoryStream.
                    xpsDoc.Close();
                    package.Close();

                    using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
                    {
                        using (MemoryStream pdfMemoryStream = new MemoryStream())
                        {
                            DravoTia.Converter.XpsToPdf(xpsMemoryStream, pdfMemoryStream);
                            byte[] data = pdfMemoryStream.ToArray();
                            fileStream.Write(data, 0, data.Length);
                            pdfMemoryStream.Close();
                        }
                        fileStream.Close();
                    }
                    xpsMemoryStream.Close();
                }
            }
            catch (Exception ex)
            {
                AppLogger.WriteExceptionMessage(ex);
                UI_IUserInteraction.ShowUserMessage(Util.LOC("ERROR_SAVE_PDF"), Util.LOC("ERROR"), System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Waits on a thread-pool thread, then runs command on the UI dispatcher with Invoke. The
        /// pool thread stays blocked until command has finished on the UI thread.
        /// </summary>
        static void WaitThenExecute(int sleepMS, Action commmand)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(delegate(object param)
            {
                System.Threading.Thread.Sleep(sleepMS);
                System.Windows.Application.Current.Dispatcher.Invoke(commmand);
            });
        }
    }
}
