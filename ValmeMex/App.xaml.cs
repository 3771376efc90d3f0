using System.Windows;
using System.Threading;
namespace ValmeMex
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Every launch waits these two seconds before any window is created.
        /// </summary>
        public App()
        {
            //為了看到Splash的效果所添加的延遲處理
            Thread.Sleep(2000);
        }
    }
}
