/*
 * Event operation kinds, numbered implicitly from 0 with ND first; inserting a member renumbers
 * those after it.
 */
namespace SIVPP.Library.Eventos
{
	public enum OperacaoEventoEnum
	{
		ND,
		CopiarVideos,
		ExcluirVideos,
		ExecutarVideos,
		MonitorarEspacoCameras,
		MonitorarVideosSendoGravado,
		Alertas,
		VerificarMaster,
		CancelarLaudo,
		EmitirLaudo,
		EnviarFoto,
		EnviarFotosLaudosPendentes,
		EnviarEmail,
		AlterData,
    WebServiceLog
	}
}
