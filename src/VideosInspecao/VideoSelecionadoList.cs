/*
 * Keeps the ordered set of VideoSelecionadoChild items offered for selection, plus a running count
 * and total duration of the selected ones. AddNew numbers each item by its position and adds it to
 * the totals if it starts selected. AlterarSelecao applies a click on one item, which may extend
 * or cut a contiguous run of selections, and then rebuilds both totals from the flags. LimparLista
 * resets the items and the totals together.
 */
using System;
using System.Collections.Generic;

namespace SIVPP.Library.VideosInspecao
{
    public class VideoSelecionadoList
    {
        #region "Attributes"

        /// <summary>
        /// Positions in this list are both the NumeroArquivo values given at creation and the
        /// indexes the selection methods use. Replacing the list through ListaItens does not
        /// rebuild the totals, so call AtualizarTotalizadores afterwards.
        /// </summary>
        private List<VideoSelecionadoChild> _listaItens = new List<VideoSelecionadoChild>();

        private int _quantidadeTotalSelecionados;
        private TimeSpan _duracaoTotalSelecionados;

        #endregion

        #region "Properties"

        public List<VideoSelecionadoChild> ListaItens
        {
            get
            {
                return _listaItens;
            }
            set
            {
                _listaItens = value;
            }
        }

        #endregion

        #region "Método Construtor"

        public VideoSelecionadoList()
        {
        }

        #endregion

        #region "Métodos Básicos"

        public void LimparLista()
        {
            _listaItens.Clear();
            _quantidadeTotalSelecionados = 0;
            _duracaoTotalSelecionados = new TimeSpan();
        }

        public void AddNew(Guid videoInspecaoId, bool videoSelecionado, bool arquivoCopiado, string caminhoArquivoDestino, string caminhoArquivoOrigem, string nomeArquivo, DateTime dataCriacao, DateTime dataModificacao, Guid cameraId, double tamanhoArquivo)
        {
            // The current count becomes the new item's number, so the first item is 0, and numbers
            // equal indexes as long as items are only appended.
            VideoSelecionadoChild novoVideoSelecionado = new VideoSelecionadoChild(videoInspecaoId, _listaItens.Count, videoSelecionado, arquivoCopiado, caminhoArquivoDestino, caminhoArquivoOrigem, nomeArquivo, dataCriacao, dataModificacao, cameraId, tamanhoArquivo);

            this._listaItens.Add(novoVideoSelecionado);

            // Totals are updated incrementally only here; later flag changes need
            // AtualizarTotalizadores.
            if (videoSelecionado)
            {
                this._duracaoTotalSelecionados += novoVideoSelecionado.Duracao;
                this._quantidadeTotalSelecionados++;
            }
        }

        #endregion

        #region "Métodos para ações de marcar/desmarcar videoSelecionado"

        #region "Totalizador Geral"

        public int QuantidadeTotalSelecionados
        {
            get
            {
                return _quantidadeTotalSelecionados;
            }
        }

        public TimeSpan DuracaoTotalSelecionados
        {
            get
            {
                return _duracaoTotalSelecionados;
            }
        }

        public string DuracaoTotalSelecionadosFormatada
        {
            get
            {
                // A zero total shows as an empty string. Days are not printed, only the Hours
                // component, so 26 hours prints "02:00:00".
                if (DuracaoTotalSelecionados.TotalMilliseconds == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return string.Format("{0}:{1}:{2}", DuracaoTotalSelecionados.Hours.ToString().PadLeft(2, '0'), DuracaoTotalSelecionados.Minutes.ToString().PadLeft(2, '0'), DuracaoTotalSelecionados.Seconds.ToString().PadLeft(2, '0'));
                }
            }
        }

        public bool PossuiSelecionado()
        {
            // Reads the flags directly, so the answer is right even when the totals are out of
            // date.
            int quantidadeTotal = _listaItens.Count;
            for (int i = 0; i < quantidadeTotal; i++)
            {
                if (_listaItens[i].VideoSelecionado)
                {
                    return true;
                }
            }

            return false;
        }
        
        #endregion

        #region "Métodos do totalizador de Individual"

        private void AtualizarQuantidadeSelecionados()
        {
            int contador = 0;
            for (int i = 0; i < _listaItens.Count; i++)
            {
                if (_listaItens[i].VideoSelecionado)
                {
                    contador++;
                }
            }

            _quantidadeTotalSelecionados = contador;
        }

        private void AtualizarDuracaoTotalSelecionados()
        {
            TimeSpan somaTotal = new TimeSpan();
            for (int i = 0; i < _listaItens.Count; i++)
            {
                if (_listaItens[i].VideoSelecionado)
                {
                    somaTotal += _listaItens[i].Duracao;
                }
            }

            _duracaoTotalSelecionados = somaTotal;
        }

        #endregion

        #region "Métodos de Seleção por Checkbox"

        public int ObterPrimeiroVideoSelecionado(int numero)
        {
            // Returns the index of the first selected item other than numero, or -1 if there is
            // none. Excluding the clicked item keeps its own current flag from shaping the range.
            int primeiroSelecionado = -1;
            int totalItens = _listaItens.Count;

            for (int i = 0; i < totalItens; i++)
            {
                if (_listaItens[i].VideoSelecionado && i != numero)
                {
                    primeiroSelecionado = i;
                    break;
                }
            }
            return primeiroSelecionado;
        }

        public int ObterUltimoVideoSelecionado(int numero)
        {
            // The same search from the end of the list: the last selected index other than numero,
            // or -1.
            int ultimoSelecionado = -1;

            for (int i = _listaItens.Count - 1; i >= 0; i--)
            {
                if (_listaItens[i].VideoSelecionado && i != numero)
                {
                    ultimoSelecionado = i;
                    break;
                }
            }

            return ultimoSelecionado;
        }

        private void AlterarSelecaoIntervalo(int primeiraLinha, int ultimaLinha, bool check)
        {
            // Both bounds are inclusive, and every index must lie within the list.
            for (int i = primeiraLinha; i <= ultimaLinha; i++)
            {
                _listaItens[i].VideoSelecionado = check;
            }
        }

        public void AtualizarTotalizadores()
        {
            AtualizarQuantidadeSelecionados();
            AtualizarDuracaoTotalSelecionados();
        }

        /// <summary>
        /// Range-selection rule, traced with items 2 and 3 selected: selecting 7 widens the range
        /// to 2..7 and fills 4 to 6; selecting 0 sets 0..3; selecting 1, right before the first
        /// selected item, sets only item 1.
        /// </summary>
        private void AlterarSelecaoVideo(int numero, bool selecionado)
        {
            int primeiroSelecionado = ObterPrimeiroVideoSelecionado(numero);
            int ultimoSelecionado = ObterUltimoVideoSelecionado(numero);

            // An item directly before the first other selected item changes alone. For example,
            // with 2..7 selected, deselecting 2 finds 3 as the first other item and clears only
            // item 2.
            if ((numero == (primeiroSelecionado - 1)) || (numero == ultimoSelecionado))
            {
                _listaItens[numero].VideoSelecionado = selecionado;
                return;
            }

            if (numero > ultimoSelecionado)
            {
                ultimoSelecionado = numero;
            }

            // With no other item selected, both bounds become numero, so only the clicked item
            // changes.
            if (numero < primeiroSelecionado || primeiroSelecionado == -1)
            {
                primeiroSelecionado = numero;
            }

            if (primeiroSelecionado == -1 || ultimoSelecionado == -1)
            {
                return;
            }

            // Deselection keeps the upper bound and moves the lower one to numero. For example,
            // with 2..7 selected, clearing 5 clears 5 to 7 and leaves 2 to 4 selected.
            if (!selecionado)
            {
                primeiroSelecionado = numero;
            }

            AlterarSelecaoIntervalo(primeiroSelecionado, ultimoSelecionado, selecionado);
        }

        public void AlterarSelecao(int numero, bool selecionado)
        {
            AlterarSelecaoVideo(numero, selecionado);
            // Totals are rebuilt from all flags after every change, because the range step may
            // touch many items.
            AtualizarTotalizadores();
        }
        #endregion

        #region "Métodos de Comparação de Strings"

        public bool ObterChildPorNome(string nomeArquivo, out VideoSelecionadoChild item)
        {
            item = null;

            foreach (VideoSelecionadoChild child in _listaItens)
            {
                // Exact, case-sensitive comparison; the first match is returned through item.
                if (child.NomeArquivo == nomeArquivo)
                {
                    item = child;
                    return true;
                }
            }

            return false;
        }
        
        #endregion

        #endregion
    }
}
