using System.Windows;

namespace RDP_Fixer {
    public partial class App : Application {
    }
}
