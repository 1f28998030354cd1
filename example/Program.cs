// Does the phone's part: starts the app, prints its screen as text and turns a typed row number into a tap.
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;

// The app reads ES.xml, its XAML and its pictures from its package: the output folder.
Directory.SetCurrentDirectory(AppContext.BaseDirectory);
var app = new ES.App();
app.RootFrame.NavigationFailed += (sender, e) => Console.Error.WriteLine(e.Exception.Message);
if (!app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative)))
    return 1;

var page = (PhoneApplicationPage)app.RootFrame.Content;
var list = (ListBox)page.FindName("lstArea");
while (true)
{
    Print(page.Content);
    Console.Write("Row (empty to quit): ");
    string line = Console.ReadLine();
    if (string.IsNullOrWhiteSpace(line))
        return 0;
    if (int.TryParse(line, out int row))
        list.SelectedItem = list.ItemsSource.Cast<object>().ElementAtOrDefault(row - 1);
}

static void Print(UIElement element)
{
    switch (element)
    {
        case TextBlock text when !string.IsNullOrEmpty(text.Text):
            Console.WriteLine(text.Text);
            break;
        case ListBox list:
            int row = 0;
            foreach (object item in list.ItemsSource)
                Console.WriteLine($"{++row,3}. {Row(list.ItemTemplate.LoadContent(item))}");
            break;
        case Image image when image.Source is BitmapImage picture:
            Console.WriteLine($"[{picture.UriSource}]");
            break;
        case Panel panel:
            foreach (UIElement child in panel.Children)
                Print(child);
            break;
    }
}

static string Row(DependencyObject element) =>
    element is Panel panel ? string.Join(" ", panel.Children.Select(Row)) : ((TextBlock)element).Text;
