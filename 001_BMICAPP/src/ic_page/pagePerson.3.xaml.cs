using CoreB7.helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BMI_CAPP.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pagePerson : ContentPage
    {
        private readonly Translator translator = Translator.Instance;
        
        /// <summary>
        /// The list binds to the page's BindingContext itself, so callers must assign the person
        /// collection there.
        /// </summary>
        public pagePerson()
        {
            InitializeComponent();
        }
    }
}
