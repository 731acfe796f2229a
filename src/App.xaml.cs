using System.Windows;

namespace Dranonix
{
    public partial class App : Application
    {
    }
}
