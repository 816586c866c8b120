namespace Rendania.Services{
  // One gain of reputation or of reputation penalty, as the reputation service reports it.
  public class ReputationChange {
    /// <summary>
    /// the change actually applied after clamping, so it can be smaller than asked or zero.
    /// </summary>
    public float amount;
    public ReputationChangeSource source;
    public string reason;
  }
}
