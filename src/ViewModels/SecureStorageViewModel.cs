using Xamarin.Essentials;

namespace evneno.ViewModels
{
    /// <summary>
    /// A value kept in the device's secure storage under Key; setting SecuredValue stores it.
    /// </summary>
    public class SecureStorageViewModel : BaseViewModel
    {
        private static SecureStorageViewModel single;

        /// <summary>
        /// The app's one instance for the signed-in phone, loaded when first used.
        /// </summary>
        public static SecureStorageViewModel Single
        {
            get
            {
                if (single == null)
                {
                    single = new SecureStorageViewModel { Key = "Identity_Phone" };
                    single.OnLoad();
                }
                return single;
            }
        }

        public string Key { get; set; }

        private string securedValue;
        public string SecuredValue
        {
            get { return securedValue; }
            set { SetProperty(ref securedValue, value, onChanged: () => SecureStorage.SetAsync(Key, value)); }
        }

        public void OnLoad()
        {
            SetProperty(ref securedValue, SecureStorage.GetAsync(Key).GetAwaiter().GetResult(), nameof(SecuredValue));
        }
    }
}
