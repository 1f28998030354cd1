/*
 * Shows electrical standards per area, read from the bundled ES.xml. The constructor turns each
 * Area element into an ESItem and binds the sequence to lstArea. Selecting an entry fills the
 * region, plug and voltage fields and shows up to three plug images. clearForm blanks every field
 * and image before the list is bound and before each selection is drawn, so values from the
 * previous area never linger.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Xml.Linq;
using System.Windows.Resources;
using System.Windows.Media.Imaging;
using System.Linq;

namespace ES
{
    public partial class MainPage : PhoneApplicationPage
    {
        // 建構函式
        public MainPage()
        {
            InitializeComponent();

            clearForm();

            // The file is loaded from the application package. If it is missing or malformed, the
            // exception escapes the constructor.
            XDocument loadedData = XDocument.Load("ES.xml");

            // The query is deferred, so the ESItem objects are built when lstArea enumerates
            // ItemsSource.
            var data = from query in loadedData.Descendants("Area")
                       select new ESItem
                                  {
                                      // Every Area needs all eight child elements. If one is
                                      // absent, Element returns null and reading .Value throws.
                                      Code = query.Element("Code").Value,
                                      Region = query.Element("Region").Value,
                                      Region_ZH = query.Element("Region_ZH").Value,
                                      Voltage = query.Element("Voltage").Value,
                                      Plug_ZH = query.Element("Plug_ZH").Value,
                                      Plug1 = query.Element("Plug1").Value,
                                      Plug2 = query.Element("Plug2").Value,
                                      Plug3 = query.Element("Plug3").Value
                                  };

            // 資料連結至 lstArea
            lstArea.ItemsSource = data;
        }

        private void lstArea_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also fires when the selection is cleared. In that case SelectedItem
            // is null and the form is left as it is.
            if (lstArea.SelectedItem != null)
            {
                ESItem ESItem = lstArea.SelectedItem as ESItem;

                // Clearing first matters when the new area has fewer plugs, because otherwise an
                // image from the previous area would stay visible.
                clearForm();

                // cc collects the plug codes joined with " / ".
                string p = "";
                string cp = "";
                string cc = "";

                txtRegion.Text = ESItem.Region.ToString() + " / " + ESItem.Region_ZH.ToString();
                txtPlugZH.Text = ESItem.Plug_ZH.ToString();
                txtVoltage.Text = ESItem.Voltage.ToString();

                p = ESItem.Plug1.ToString();
                // An empty code skips both the image and the text. For example, Plug1 "A", Plug2
                // "B" and Plug3 "" show image/PlugA.png and image/PlugB.png, and txtPlug reads "A
                // / B".
                if (p != "")
                {
                    cp = "image/Plug" + p + ".png";
                    cc = p;
                    // The relative URI is resolved against the application package, and the file
                    // name is built from the plug code.
                    imgPlug1.SetValue(Image.SourceProperty, new BitmapImage(new Uri(cp, UriKind.Relative)));
                }

                p = ESItem.Plug2.ToString();
                if (p != "")
                {
                    cp = "image/Plug" + p + ".png";
                    cc = cc + " / " + p;
                    imgPlug2.SetValue(Image.SourceProperty, new BitmapImage(new Uri(cp, UriKind.Relative)));
                }

                p = ESItem.Plug3.ToString();
                if (p != "")
                {
                    cp = "image/Plug" + p + ".png";
                    cc = cc + " / " + p;
                    imgPlug3.SetValue(Image.SourceProperty, new BitmapImage(new Uri(cp, UriKind.Relative)));
                }

                txtPlug.Text = cc;
            }
        }

        private void clearForm()
        {
            txtRegion.Text = "";
            txtPlug.Text = "";
            txtPlugZH.Text = "";
            txtVoltage.Text = "";
            imgPlug1.Source = null;
            imgPlug2.Source = null;
            imgPlug3.Source = null;
        }
    }

    /// <summary>
    /// Holds one Area record. Each property is the text of the XML element with the same name, and
    /// an empty Plug1–Plug3 means no plug in that slot.
    /// </summary>
    public class ESItem
    {
        public string Code { get; set; }
        public string Region { get; set; }
        public string Region_ZH { get; set; }
        public string Voltage { get; set; }
        public string Plug_ZH { get; set; }
        public string Plug1 { get; set; }
        public string Plug2 { get; set; }
        public string Plug3 { get; set; }
    }
}
