/*
 * Contract for handing a ShareFileRequest to the platform, completing with whether it succeeded.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Le.Features.Share
{
    public interface IShare
    {
        Task<bool> RequestAsync(ShareFileRequest request);
    }
}
