using System.Windows.Controls;
using System.Windows;
using Cal.CalIO;

namespace CalUI
{
}
