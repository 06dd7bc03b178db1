using System;
using SIVPP.Library.Areas;
using SIVPP.Library.Security;

namespace SIVPP.Example
{
    /// <summary>
    /// A caller's start of the library: logs in with the seed administrator, saves a camera
    /// area, lists the company's areas, and shows the message for an area without a name.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            if (!SivppPrincipal.Login("admin", "admin", "SIVPP"))
            {
                Console.WriteLine("Login recusado.");
                return 1;
            }
            SivppIdentity usuario = SivppPrincipal.UserIdentity;
            Console.WriteLine("Usuário: {0} ({1})", usuario.Name, usuario.NomeUsuario);

            Area area = Area.New(usuario.PrincipalEmpresaId);
            area.NomeArea = "Câmera " + DateTime.Now.ToString("HHmmss");
            area.PastaVideos = "/videos/patio";
            area.DuracaoPadraoVideo = 10;
            OtimizaCoreSF.Mensagem mensagem = Area.TrySave(ref area);
            Console.WriteLine("Salvar '{0}': {1}", area.NomeArea, mensagem.Sucesso ? "ok" : mensagem.Descricao);

            AreaPesquisa pesquisa = AreaPesquisa.New();
            pesquisa.Principal_EmpresaId = usuario.PrincipalEmpresaId;
            foreach (AreasViewChildInfo item in AreasViewListInfo.Get(pesquisa.GetFilter(), "NomeArea"))
                Console.WriteLine("  área: {0} -> {1}", item.NomeArea, item.PastaVideos);

            Area semNome = Area.New(usuario.PrincipalEmpresaId);
            semNome.PastaVideos = "/videos/doca";
            mensagem = Area.TrySave(ref semNome);
            Console.WriteLine("Salvar área sem nome: {0}", mensagem.Sucesso ? "ok" : mensagem.Descricao);
            return 0;
        }
    }
}
