// Stand-in for the AWS SDK's RegionEndpoint and Cognito credentials (AWSSDK.CognitoIdentity is not in the package
// registry here). Sign-in is not rebuilt: Amazon is never reached; asking for the identity fails as it does when
// the Cognito service cannot be reached.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Amazon
{
    public class RegionEndpoint
    {
        public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1", "US East (N. Virginia)");

        RegionEndpoint(string systemName, string displayName)
        {
            SystemName = systemName;
            DisplayName = displayName;
        }

        public string SystemName { get; }
        public string DisplayName { get; }

        public override string ToString() => $"{DisplayName} ({SystemName})";
    }
}

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials : IDisposable
    {
        bool disposed;

        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            if (string.IsNullOrEmpty(identityPoolId))
                throw new ArgumentNullException(nameof(identityPoolId));
            IdentityPoolId = identityPoolId;
            Region = region ?? throw new ArgumentNullException(nameof(region));
        }

        public string IdentityPoolId { get; }
        public RegionEndpoint Region { get; }

        public Task<string> GetIdentityIdAsync()
        {
            if (disposed)
                return Task.FromException<string>(new ObjectDisposedException(nameof(CognitoAWSCredentials)));
            return Task.FromException<string>(new HttpRequestException(
                $"No sign-in service is reachable here: cognito-identity.{Region.SystemName}.amazonaws.com cannot be reached."));
        }

        public void Dispose() => disposed = true;
    }
}
