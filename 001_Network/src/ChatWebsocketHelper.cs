/*
 * Builds a Phoenix socket whose transport is WebSocketSharp. CreateWebsocket hands Phoenix a
 * private factory, and Phoenix calls Build with a configuration to get an IWebsocket. The adapter
 * forwards Connect, Send and Close to the WebSocketSharp socket and routes its open, close, error
 * and message events into the configuration's callbacks. For secure URIs the factory installs a
 * certificate callback that checks the server chain against the root certificates embedded in
 * TrustedRootCertificates.
 */
using Network;
using Phoenix;
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using WebSocketSharp;

public class ChatWebsocketHelper
{
    // =========================================================================
    // function

    public static Phoenix.Socket CreateWebsocket()
    {
        var factory = new ChatWebsocketFactory();
        // WebsocketLogger's Log body is empty, so anything Phoenix logs through it is discarded.
        var option = new Phoenix.Socket.Options { logger = new WebsocketLogger() };
        return new Phoenix.Socket(factory, option);
    }

    private class ChatWebsocketFactory : IWebsocketFactory
    {
        public IWebsocket Build(WebsocketConfiguration config)
        {
            WebSocketSharp.WebSocket ws = new WebSocketSharp.WebSocket(config.uri.AbsoluteUri);
            // Only secure sockets get the validation callback. The lambda captures config.uri.Host
            // so that the name check compares against the host that was actually requested.
            if (ws.IsSecure)
            {
                ws.SslConfiguration.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                {
                    return ValidateSslServerCertificate(config.uri.Host, sender, certificate, chain, errors);
                };
            }
            return new WebsocketAdapter(ws, config);
        }
    }

    private class WebsocketAdapter : IWebsocket
    {
        private readonly WebSocket m_ws;
        private readonly WebsocketConfiguration m_config;

        /// <summary>
        /// All four events are subscribed once, for the adapter's lifetime. Each handler invokes
        /// its configuration delegate directly, so the configuration must supply all four
        /// callbacks.
        /// </summary>
        public WebsocketAdapter(WebSocket ws, WebsocketConfiguration config)
        {
            m_ws = ws;
            m_config = config;
            ws.OnOpen += OnWebsocketOpen;
            ws.OnClose += OnWebsocketClose;
            ws.OnError += OnWebsocketError;
            ws.OnMessage += OnWebsocketMessage;
        }

        public void Connect()
        {
            m_ws.Connect();
        }

        public void Send(string message)
        {
            m_ws.Send(message);
        }

        public void Close(ushort? code = null, string message = null)
        {
            m_ws.Close();
        }

        public void OnWebsocketOpen(object sender, EventArgs args)
        {
            m_config.onOpenCallback(this);
        }

        public void OnWebsocketClose(object sender, CloseEventArgs args)
        {
            m_config.onCloseCallback(this, args.Code, args.Reason);
        }

        public void OnWebsocketError(object sender, ErrorEventArgs args)
        {
            m_config.onErrorCallback(this, args.Message);
        }

        public void OnWebsocketMessage(object sender, MessageEventArgs args)
        {
            m_config.onMessageCallback(this, args.Data);
        }
    }

    private class WebsocketLogger : Phoenix.ILogger
    {
        public void Log(LogLevel level, string source, string message)
        {
        }
    }

    private static bool ValidateSslServerCertificate(
            string host,
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
    {
        SslPolicyErrors sslPolicyErrorsTmp = SslPolicyErrors.None;

        // Uses the certificate as is when it is already an X509Certificate2; otherwise it rebuilds
        // one from the raw bytes so that chain building can use it.
        X509Certificate2 certificate2 = certificate as X509Certificate2 ?? new X509Certificate2(certificate.GetRawCertData());

        var trustedRootCertificates = new List<X509Certificate2>();
        // The embedded roots are decoded anew on every validation call. An entry that is not valid
        // base64 throws a FormatException here.
        foreach (string encoded in TrustedRootCertificates.base64Encoded)
        {
            byte[] rawData = Convert.FromBase64String(encoded);
            X509Certificate2 tmp = new X509Certificate2(rawData);
            trustedRootCertificates.Add(tmp);
        }

        foreach (X509Certificate2 rootCert in trustedRootCertificates)
        {
            // Any extra-store certificate whose subject matches a trusted root is removed before
            // that root is added, so the builder picks up the embedded copy for that subject.
            X509Certificate2Collection duplicates = chain.ChainPolicy.ExtraStore.Find(X509FindType.FindBySubjectName, rootCert.Subject, false);
            foreach (X509Certificate2 dupe in duplicates)
                chain.ChainPolicy.ExtraStore.Remove(dupe);
            chain.ChainPolicy.ExtraStore.Add(rootCert);
        }

        // Revocation checking is off and an unknown root authority is allowed, so Build can
        // succeed on a root outside the system store. Whether that root is trusted is decided
        // below by comparing it with the embedded list.
        chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
        chain.ChainPolicy.VerificationFlags |= X509VerificationFlags.AllowUnknownCertificateAuthority;

        try
        {
            // A false result folds the chain's status into the error flags, and an exception from
            // Build is turned into a chain error instead of propagating.
            if (!chain.Build(certificate2))
            {
                sslPolicyErrorsTmp |= ChainValidationHelper.GetErrorsFromChain(chain);
            }
        }
        catch (Exception)
        {
            sslPolicyErrorsTmp |= SslPolicyErrors.RemoteCertificateChainErrors;
        }

        // The last chain element is the root the chain ended at. If it is not one of the embedded
        // roots, RemoteCertificateNotAvailable is set.
        var lastCert = chain.ChainElements[chain.ChainElements.Count - 1].Certificate;
        if (!trustedRootCertificates.Contains(lastCert))
            sslPolicyErrorsTmp |= SslPolicyErrors.RemoteCertificateNotAvailable;

        // The leaf certificate must also pass the usage check and, when a sender is present, match
        // the host. Each failed check adds its own flag.
        if (!ChainValidationHelper.CheckCertificateUsage(certificate2))
        {
            sslPolicyErrorsTmp |= SslPolicyErrors.RemoteCertificateChainErrors;
        }

        if (sender != null && !ChainValidationHelper.CheckServerIdentity(certificate2, host))
        {
            sslPolicyErrorsTmp |= SslPolicyErrors.RemoteCertificateNameMismatch;
        }

        // Validation passes only when none of the checks above set a flag.
        bool result = (sslPolicyErrorsTmp == SslPolicyErrors.None);

        return result;
    }
}
