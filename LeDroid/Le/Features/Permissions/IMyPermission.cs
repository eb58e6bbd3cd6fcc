/*
 * Contract for the location permission and for checking and turning on wifi, Bluetooth and GPS.
 */
using System.Threading.Tasks;

namespace Le.Features.Permissions
{
    public interface IMyPermission
    {
        Task<bool> GetLocationWhenInUse(string appName, string msg, string next, string skip);

        string[] GetNeedsCommunicationFunction();

        Task<bool> TurnOnCommunicationFunction(string target);

        Task<bool> TurnOnGPS();
    }
}
