// A plain stand-in for the OneWay ad service (not the service): an ad is ready once init was
// called, and showing it finishes it at once.
using System;

public static class OneWaySDK
{
  /// <summary>Whether an ad is ready; init sets it.</summary>
  public static bool ready;
  public static event Action<string, string> onOneWaySDKDidFinishEvent;

  public static void init(string appId, string key, bool debug) { ready = true; }
  public static bool IsReady() { return ready; }
  public static void show() { onOneWaySDKDidFinishEvent?.Invoke("", "COMPLETED"); }
}
