/*
 * Collects events as dictionary records and delivers them in one PutRecords call per flush. Each
 * SendEvent overload builds a parameter dictionary, CreateRecord copies it and adds the event name
 * and session fields, and a full batch triggers ForceFlush. ForceFlush hands a copy of the batch
 * to a fire-and-forget Send and clears the shared list. While the identity is not ready, records
 * stay in the batch for a later flush. The client is made on the first send and then reused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Amazon.Kinesis;
using Amazon.Kinesis.Model;
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using UnityEngine;

namespace Rendania.Services.Analytics
{
  // Sends the events to the AWS Kinesis stream, in batches of the config's size, signed with the player's Cognito
  // identity. Events wait until the identity is ready.
  public class KinesisSender : Serviceable, IAnalyticsSender, IDisposable
  {
    const string StreamName = "rendania-analytics";
    const string EventParam = "event";

    readonly List<Dictionary<string, object>> batch = new List<Dictionary<string, object>>();
    AmazonKinesisClient client;

    AnalyticsConfig Config => Settings.analyticsConfig;

    public void SendEvent( string eventName )
    {
      SendEvent( eventName, new Dictionary<string, object>() );
    }

    public void SendEvent( string eventName, string paramName, object paramValue )
    {
      SendEvent( eventName, new Dictionary<string, object>() { { paramName, paramValue } } );
    }

    public void SendEvent( string eventName, string paramName1, object paramValue1, string paramName2,
      object paramValue2 )
    {
      SendEvent( eventName,
        new Dictionary<string, object>()
        {
          { paramName1, paramValue1 },
          { paramName2, paramValue2 },
        } );
    }

    public void SendEvent( string eventName, Dictionary<string, object> parameters )
    {
      batch.Add( CreateRecord( eventName, parameters ) );

      // Example: with batchSize 20, the 20th record triggers a flush. If the identity is not
      // ready, the batch keeps growing, and each further event tries to flush again.
      if ( batch.Count >= Config.batchSize )
      {
        ForceFlush();
      }
    }

    Dictionary<string, object> CreateRecord( string eventName, Dictionary<string, object> parameters )
    {
      // The initializer uses Add, so a parameter named like one of these fixed keys throws
      // ArgumentException.
      return new Dictionary<string, object>( parameters )
      {
        { EventParam, eventName },
        { "game_id", MetaStateService.Account.gameId },
        { "session", MetaStateService.Stats.session },
        { "version", Application.version },
        { "platform", Application.platform.ToString() },
        { "time", TimeService.Time }
      };
    }

    public void ForceFlush()
    {
      if ( batch.Count == 0 || !IdentityService.IsReady.Value )
      {
        return;
      }

      // The copy goes to the awaited send, so events added during the request fill a fresh batch.
      var records = batch.ToList();
      batch.Clear();
      Send( records ).Forget();
    }

    async UniTaskVoid Send( List<Dictionary<string, object>> records )
    {
      try
      {
        client ??= new AmazonKinesisClient( IdentityService.Credentials, IdentityService.Region );

        var response = await client.PutRecordsAsync( new PutRecordsRequest
        {
          StreamName = StreamName,
          Records = records.Select( ToEntry ).ToList()
        } ).AsUniTask();

        // Records that were not stored are only logged; they are not put back into the batch.
        if ( response.FailedRecordCount > 0 )
        {
          Log.Warning( $"[ANL] {response.FailedRecordCount} of {records.Count} events were not stored" );
        }
      }
      catch ( Exception e )
      {
        Log.Warning( $"[ANL] Sending {records.Count} events failed: {e.Message}" );
      }
    }

    PutRecordsRequestEntry ToEntry( Dictionary<string, object> record )
    {
      return new PutRecordsRequestEntry
      {
        PartitionKey = IdentityService.Id,
        Data = new MemoryStream( Encoding.UTF8.GetBytes( JSON.ToJson( record ) ) )
      };
    }

    // The last batch still goes out; the client stays for its request.
    public void Dispose()
    {
      ForceFlush();
    }
  }
}
