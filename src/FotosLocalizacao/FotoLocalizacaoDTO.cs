/*
 * Plain transfer object holding a service id, a required-photo flag and a photo code.
 */
using System;

namespace SIVPP.Library.FotosLocalizacao
{
    public class FotoLocalizacaoDTO
    {
        public Guid SIVPP_ServicoId { get; set; }
        public bool FotoObrigatoria { get; set; }
        public string FotoCodigo { get; set; }
    }
}
