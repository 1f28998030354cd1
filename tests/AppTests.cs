/*
 * Runs the app from the test output folder as the phone would, navigating to MainPage.xaml, and
 * checks what the page shows. It compares the region list with ES.xml, checks the texts and plug
 * pictures after a region is picked, and checks that slots the new region leaves empty are cleared
 * and that clearing the selection keeps the form. It also checks that every plug code in ES.xml
 * has its image file. The helpers find elements through the page's FindName, and Pick sets the
 * list's SelectedItem, which raises SelectionChanged for the page to handle.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using ES;
using Xunit;

public class AppTests
{
    // The app reads its package, the output folder, by relative paths.
    public AppTests() => Directory.SetCurrentDirectory(AppContext.BaseDirectory);

    // Starts the app as the phone does and returns the page it shows.
    static MainPage Start(out App app)
    {
        app = new App();
        // Navigate returns false when the page can't be built, so the test stops here rather than
        // on a null page later.
        Assert.True(app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative)));
        return (MainPage)app.RootFrame.Content;
    }

    static T Find<T>(MainPage page, string name) => (T)page.FindName(name);

    static string Text(MainPage page, string name) => Find<TextBlock>(page, name).Text;

    /// <summary>
    /// Gives null when the slot has no Source or one that is not a BitmapImage, which is how the
    /// tests check that a slot is empty.
    /// </summary>
    static string Picture(MainPage page, int slot) =>
        (Find<Image>(page, "imgPlug" + slot).Source as BitmapImage)?.UriSource.OriginalString;

    static void Pick(MainPage page, string code)
    {
        ListBox list = Find<ListBox>(page, "lstArea");
        // Single throws when no item has the code or more than one does, so a missing or repeated
        // code in ES.xml fails the test here.
        list.SelectedItem = list.ItemsSource.Cast<ESItem>().Single(item => item.Code == code);
    }

    [Fact]
    public void StartShowsTheListOfRegions()
    {
        MainPage page = Start(out App app);

        Assert.Same(app.RootFrame, app.RootVisual);
        Assert.Equal("ELECTRICITY STANDARD", Text(page, "ApplicationTitle"));
        var regions = Find<ListBox>(page, "lstArea").ItemsSource.Cast<ESItem>().Select(item => item.Region);
        Assert.Equal(XDocument.Load("ES.xml").Descendants("Area").Select(area => (string)area.Element("Region")), regions);
        Assert.Equal("", Text(page, "txtRegion"));
    }

    [Fact]
    public void PickingARegionShowsItsDetailsAndPictures()
    {
        MainPage page = Start(out _);

        Pick(page, "TW");

        Assert.Equal("Taiwan / 台灣", Text(page, "txtRegion"));
        Assert.Equal("110 V / 60 Hz", Text(page, "txtVoltage"));
        Assert.Equal("兩支扁平腳，或加一支圓形接地腳", Text(page, "txtPlugZH"));
        Assert.Equal("A / B", Text(page, "txtPlug"));
        Assert.Equal("image/PlugA.png", Picture(page, 1));
        Assert.Equal("image/PlugB.png", Picture(page, 2));
        Assert.Null(Picture(page, 3));
    }

    [Fact]
    public void PickingAnotherRegionClearsTheSlotsItLeavesEmptyAndClearingTheSelectionKeepsTheForm()
    {
        MainPage page = Start(out _);

        Pick(page, "CN");
        Pick(page, "AU");

        Assert.Equal("Australia / 澳洲", Text(page, "txtRegion"));
        Assert.Equal("I", Text(page, "txtPlug"));
        Assert.Equal("image/PlugI.png", Picture(page, 1));
        Assert.Null(Picture(page, 2));
        Assert.Null(Picture(page, 3));

        // In the stub a null selection still raises SelectionChanged, so this checks that the
        // page's handler leaves the form as it was.
        Find<ListBox>(page, "lstArea").SelectedItem = null;

        Assert.Equal("Australia / 澳洲", Text(page, "txtRegion"));
        Assert.Equal("I", Text(page, "txtPlug"));
        Assert.Equal("image/PlugI.png", Picture(page, 1));
    }

    [Fact]
    public void EveryPlugCodeHasItsPicture()
    {
        // Empty plug elements are dropped; each remaining code must match a file named after it,
        // so a code of A needs image/PlugA.png.
        var codes = XDocument.Load("ES.xml").Descendants("Area")
            .SelectMany(area => new[] { "Plug1", "Plug2", "Plug3" }.Select(plug => (string)area.Element(plug)))
            .Where(code => code != "");

        Assert.All(codes, code => Assert.True(File.Exists("image/Plug" + code + ".png"), code));
    }
}
