/*
 * Initializes the Xamarin Community Toolkit; MainActivity calls it during OnCreate.
 */
namespace Startup
{
  internal sealed class ToolkitInitializer
  {
    public void Initialize()
    {
      Xamarin.CommunityToolkit.Helpers.XCT.Init();
    }
  }
}
