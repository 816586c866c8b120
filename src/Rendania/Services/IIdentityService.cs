/*
 * Exposes the AWS Cognito identity: its id, credentials and region. IsReady is a ReactiveProperty,
 * so a subscriber added later still receives the current readiness.
 */
using Amazon;
using Amazon.CognitoIdentity;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
public interface IIdentityService : IMetaService {
  ReactiveProperty<bool> IsReady { get; }
  string Id { get; }
  CognitoAWSCredentials Credentials { get; }
  RegionEndpoint Region { get; }
}
}
