/*
 * Shell container whose layout is loaded from its markup by InitializeComponent.
 */
namespace Belbeza
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
}
