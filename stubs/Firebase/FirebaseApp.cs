// Stand-in for the Firebase SDK's Firebase.FirebaseApp and DependencyStatus: the dependency check answers Available as an already finished Task.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public class FirebaseApp
    {
        // As with the SDK, a ContinueWith on the result runs on a worker thread; the stand-ins reached
        // from there (DynamicLinks.DynamicLinkReceived) are thread-safe.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            Debug.Log("[Firebase] CheckAndFixDependenciesAsync -> Available");
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
