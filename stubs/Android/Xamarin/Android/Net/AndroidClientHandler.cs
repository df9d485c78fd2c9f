// Stand-in for Xamarin.Android.Net.AndroidClientHandler (HTTP through Android's stack); here the .NET handler.
using System.Net.Http;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
    }
}
