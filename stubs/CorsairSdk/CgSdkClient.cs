// Stand-in for the Corsair iCUE Game SDK client (Corsair.GameSDK): no Corsair software or device is found here, so
// the handshake fails with CG_ServerNotFound, as the real SDK reports when iCUE is not running, and the calls that
// need it fail with the error the SDK gives for them.
using System;

namespace Corsair.GameSDK
{
    public enum CgSdkError
    {
        CG_Success = 0,
        CG_ServerNotFound = 1,
        CG_NoControl = 2,
        CG_ProtocolHandshakeMissing = 3,
        CG_IncompatibleProtocol = 4,
        CG_InvalidArguments = 5
    }

    public class CgSdkException : Exception
    {
        public CgSdkException(CgSdkError error) : base($"Corsair Game SDK error: {error}") => Error = error;

        public CgSdkError Error { get; }
    }

    public sealed class CgSdkClient
    {
        static CgSdkClient instance;

        CgSdkClient() { }

        public static CgSdkClient GetInstance() => instance ??= new CgSdkClient();

        public CgSdkError LastError { get; private set; } = CgSdkError.CG_Success;

        void Fail(CgSdkError error)
        {
            LastError = error;
            throw new CgSdkException(error);
        }

        // No iCUE server answers here.
        public void PerformProtocolHandshake() => Fail(CgSdkError.CG_ServerNotFound);

        public void RequestControl() => Fail(CgSdkError.CG_ProtocolHandshakeMissing);

        public void SetGame(string name) => Fail(CgSdkError.CG_ProtocolHandshakeMissing);

        public void SetState(string name) => Fail(CgSdkError.CG_ProtocolHandshakeMissing);

        public void SetEvent(string name) => Fail(CgSdkError.CG_ProtocolHandshakeMissing);

        public void ClearState(string name) => Fail(CgSdkError.CG_ProtocolHandshakeMissing);
    }
}
