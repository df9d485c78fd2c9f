// Stand-in for androidx.appcompat.app.AppCompatActivity.
namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
    }
}
