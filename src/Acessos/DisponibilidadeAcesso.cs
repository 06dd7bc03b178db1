/*
 * Checks whether the host in an access address accepts a TCP connection within a configured
 * timeout and reports how long the attempt took. The string overload parses host and port, starts
 * an asynchronous connect and waits on its handle. Every failure comes back as false instead of an
 * exception.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Configuration;

namespace SIVPP.Library.Acessos
{
  /// <summary>
  /// Classe de verificação rápida de acessos
  /// </summary>
  public static class DisponibilidadeAcesso
  {
    #region Métodos Públicos

    public static bool VerificarDisponibilidade(AcessoViewChildInfo acesso, out double tempoResposta)
    {
      return VerificarDisponibilidade(acesso.EnderecoFormatado, out tempoResposta);
    }

    public static bool VerificarDisponibilidade(string acesso, out double tempoResposta)
    {
      var tcpClient = new TcpClient();
      Stopwatch stopWatch = Stopwatch.StartNew();
      tempoResposta = 0;

      try
      {
        // Parametros do acesso
        int timeout = Convert.ToInt32(ConfigurationManager.AppSettings["TimeoutWebService"]);
        var urlAcesso = acesso.Split('/');
        string hostname = urlAcesso[2];
        
        // Port defaults to 80, or 443 when the scheme contains "https"; an explicit ":port"
        // overrides both.
        string portNum = "80";
        if (urlAcesso[0].Contains("https")) portNum = "443";
        
        if (hostname.Contains(":"))
        {
          var hostnamePortNum = hostname.Split(':');
          if (hostnamePortNum.Length > 1)
          {
            hostname = hostnamePortNum[0];
            portNum = hostnamePortNum[1];
          }
        }

        // Restarting here keeps parsing time out of the measured response time.
        stopWatch.Reset();
        stopWatch.Start();

        IAsyncResult asyncResult = tcpClient.BeginConnect(hostname, Convert.ToInt32(portNum), TCP_Connected, null);
        // The timeout is in milliseconds; IsCompleted, not the wait result, decides, so a connect
        // still pending at timeout counts as unavailable.
        asyncResult.AsyncWaitHandle.WaitOne(timeout, false);
        if (asyncResult.IsCompleted)
        {
          if (tcpClient.Connected == false)
          {
            stopWatch.Stop();
            tempoResposta = stopWatch.Elapsed.TotalMilliseconds;
            return false;
          }
          
          stopWatch.Stop();
          tempoResposta = stopWatch.Elapsed.TotalMilliseconds;
          return true;
        }

        stopWatch.Stop();
        tempoResposta = stopWatch.Elapsed.TotalMilliseconds;
        return false;
      }
      catch (ArgumentNullException)
      {
        return false;
      }
      catch (WebException)
      {
        return false;
      }
      catch (SocketException)
      {
        return false;
      }
      catch (Exception)
      {
        return false;
      }
      finally
      {
        tcpClient.Close();
      }
    }
    #endregion

    #region Métodos Privados
    private static void TCP_Connected(IAsyncResult result)
    {
      
    }
    #endregion

  }
}
