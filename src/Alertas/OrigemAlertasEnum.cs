/*
 * Sources an alert can come from, NA meaning none.
 */
namespace SIVPP.Library.Alertas
{
  public enum OrigemAlertasEnum
  {
    MonitoramentoVideos,
    WebService,
    VideosSendoGravados,
    NA,
  }
}
