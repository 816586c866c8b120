/*
 * Serializable news entry with text, description and display time. Json.NET skips the icon and
 * broadcaster through JsonIgnore, so a JSON round trip keeps only content, description and
 * showTime.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Rendania.Model
{
  [Serializable]
  public class News
  {
    public string content;
    public string description;
    public float showTime;
    [JsonIgnore] public Sprite icon;
    [JsonIgnore] public IBroadcaster broadcaster;

    public News(string content, string description, float showTime, Sprite icon, IBroadcaster broadcaster)
    {
      this.content = content;
      this.description = description;
      this.showTime = showTime;
      this.icon = icon;
      this.broadcaster = broadcaster;
    }
  }
}
