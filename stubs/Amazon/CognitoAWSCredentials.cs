// Stand-in for the AWS SDK's Cognito credentials (AWSSDK.CognitoIdentity is not in the package registry here; the
// real AWSSDK.Core, which is, gives RegionEndpoint and AWSCredentials). Sign-in is not rebuilt: Amazon is never
// reached; asking for the identity or the credentials fails as it does when the Cognito service cannot be reached.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Amazon.Runtime;

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials : AWSCredentials, IDisposable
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
            return Task.FromException<string>(Unreachable());
        }

        /// <summary>
        /// Always throws in this stub, whereas the SDK's version obtains credentials from Cognito.
        /// </summary>
        public override ImmutableCredentials GetCredentials() => throw Unreachable();

        HttpRequestException Unreachable()
            => new HttpRequestException($"No sign-in service is reachable here: cognito-identity.{Region.SystemName}.amazonaws.com cannot be reached.");

        public void Dispose() => disposed = true;
    }
}
