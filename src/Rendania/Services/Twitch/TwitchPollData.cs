/*
 * Shape of a Twitch Helix poll as its JSON comes back from the create and status calls, mapped
 * field by field with Newtonsoft attributes; IsFinished tells the poll service when the vote
 * counts are final.
 */
using System;
using Newtonsoft.Json;

namespace Rendania.Services.Twitch {

public class TwitchPollData {

  [JsonProperty("id")]
  public string id;

  [JsonProperty("title")]
  public string title;

  [JsonProperty("choices")]
  public TwitchPollChoice[] choices;

  [JsonProperty("status")]
  public string status;

  [JsonProperty("duration")]
  public int duration;

  [JsonProperty("started_at")]
  public DateTime startedAt;

  // ACTIVE while votes are taken; COMPLETED, TERMINATED, ARCHIVED, MODERATED or INVALID after.
  public bool IsFinished() => status != null && status != "ACTIVE";

}

public class TwitchPollChoice {

  [JsonProperty("id")]
  public string id;

  [JsonProperty("title")]
  public string title;

  [JsonProperty("votes")]
  public int votes;

}

}
