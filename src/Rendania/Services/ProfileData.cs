/*
 * Plain data for one save profile, with both times in Unix-epoch milliseconds.
 */
using Newtonsoft.Json;

namespace Rendania.Services
{
    public class ProfileData
    {
        public string id;
        public string name;
        public long lastPickTime;
        public long creationTime;
    }
}
