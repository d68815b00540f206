// Stand-in for DotNetBrowser: handlers, and the parameters and responses they take and give.
using System;

namespace DotNetBrowser.Handlers
{
    /// <summary>Answers a request of the engine.</summary>
    public class Handler<TParameters, TResponse>
    {
        private readonly Func<TParameters, TResponse> _handle;

        public Handler(Func<TParameters, TResponse> handle)
        {
            _handle = handle ?? throw new ArgumentNullException(nameof(handle));
        }

        public TResponse Handle(TParameters parameters) => _handle(parameters);
    }

    /// <summary>Is told of an event of the engine and gives no answer.</summary>
    public class Handler<TParameters>
    {
        private readonly Action<TParameters> _handle;

        public Handler(Action<TParameters> handle)
        {
            _handle = handle ?? throw new ArgumentNullException(nameof(handle));
        }

        public void Handle(TParameters parameters) => _handle(parameters);
    }
}

namespace DotNetBrowser.Browser.Handlers
{
    /// <summary>
    /// This class is empty in the stub. The library's parameters describe where the menu was
    /// requested and what it was requested on.
    /// </summary>
    public class ShowContextMenuParameters
    {
    }

    public sealed class ShowContextMenuResponse
    {
        private ShowContextMenuResponse()
        {
        }

        /// <summary>Shows no menu.</summary>
        public static ShowContextMenuResponse Close() => new ShowContextMenuResponse();
    }

    public class CreatePopupParameters
    {
        public CreatePopupParameters(string targetUrl)
        {
            TargetUrl = targetUrl;
        }

        public string TargetUrl { get; }
    }

    public sealed class CreatePopupResponse
    {
        private CreatePopupResponse(bool create)
        {
            Create = create;
        }

        public bool Create { get; }

        /// <summary>Opens no popup.</summary>
        public static CreatePopupResponse Suppress() => new CreatePopupResponse(false);
    }

    /// <summary>A frame is ready for script to be injected before the page's own.</summary>
    public class InjectJsParameters
    {
        public InjectJsParameters(DotNetBrowser.Frames.IFrame frame)
        {
            Frame = frame;
        }

        public DotNetBrowser.Frames.IFrame Frame { get; }
    }
}

namespace DotNetBrowser.Passwords.Handlers
{
    public class SavePasswordParameters
    {
    }

    public sealed class SavePasswordResponse
    {
        private SavePasswordResponse()
        {
        }

        /// <summary>Saves nothing this time.</summary>
        public static SavePasswordResponse Ignore { get; } = new SavePasswordResponse();
    }
}

namespace DotNetBrowser.UserData.Handlers
{
    public class SaveUserDataProfileParameters
    {
    }

    public sealed class SaveUserDataProfileResponse
    {
        private SaveUserDataProfileResponse()
        {
        }

        /// <summary>Saves nothing.</summary>
        public static SaveUserDataProfileResponse Decline { get; } = new SaveUserDataProfileResponse();
    }
}

namespace DotNetBrowser.Card.Handlers
{
    public class SaveCreditCardParameters
    {
    }

    public sealed class SaveCreditCardResponse
    {
        private SaveCreditCardResponse()
        {
        }

        /// <summary>Saves nothing.</summary>
        public static SaveCreditCardResponse Decline { get; } = new SaveCreditCardResponse();
    }
}

namespace DotNetBrowser.Frames.Handlers
{
    public class ConvertJsNameParameters
    {
    }

    public sealed class ConvertJsNameResponse
    {
        private ConvertJsNameResponse()
        {
        }

        /// <summary>Keeps the engine's own naming.</summary>
        public static ConvertJsNameResponse Default { get; } = new ConvertJsNameResponse();
    }
}

namespace DotNetBrowser.Net.Handlers
{
    /// <summary>
    /// This class is empty in the stub. The library's parameters carry the certificate and the
    /// address it was presented for.
    /// </summary>
    public class VerifyCertificateParameters
    {
    }

    public sealed class VerifyCertificateResponse
    {
        private VerifyCertificateResponse()
        {
        }

        /// <summary>Leaves the verdict to the engine's own check.</summary>
        public static VerifyCertificateResponse Default() => new VerifyCertificateResponse();
    }

    /// <summary>A server or proxy asks for credentials.</summary>
    public class AuthenticateParameters
    {
        public AuthenticateParameters(bool isProxy)
        {
            IsProxy = isProxy;
        }

        public bool IsProxy { get; }
    }

    public sealed class AuthenticateResponse
    {
        private AuthenticateResponse(bool cancelled, string user, string password)
        {
            Cancelled = cancelled;
            User = user;
            Password = password;
        }

        public bool Cancelled { get; }

        public string User { get; }

        public string Password { get; }

        /// <summary>Answers with these credentials.</summary>
        public static AuthenticateResponse Continue(string user, string password) =>
            new AuthenticateResponse(false, user, password);

        /// <summary>Gives no credentials; the request fails.</summary>
        public static AuthenticateResponse Cancel() => new AuthenticateResponse(true, null, null);
    }
}
