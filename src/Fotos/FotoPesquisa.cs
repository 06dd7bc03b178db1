/*
 * Holds search criteria for photos and turns them into a text filter expression. Each string
 * setter turns null into an empty string, and every setter raises a change notification only when
 * the value really changes. GetFilter walks the fields in a fixed order and adds one AND-joined
 * condition per filled field. It then appends an OR group for the generic text, trims the trailing
 * connector and stores the result in the field that Filter reads. Filter therefore returns an
 * empty string until GetFilter has run, and it keeps the last result until GetFilter runs again.
 */
using System;
using Csla;
using System.Globalization;
using Csla.Data;
using System.Text;
using System.ComponentModel;

namespace SIVPP.Library.Fotos
{
    [Serializable()]
    public class FotoPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        #region Filter

        /// <summary>
        /// Written only by GetFilter, so it holds the last built expression and does not follow
        /// later property changes.
        /// </summary>
        private string _filter = string.Empty;
	
        public string Filter
        {
            get { return _filter; }
        }
        #endregion
		
        #region Business Methods

        private Guid _id = Guid.Empty;
        private Guid _sIVPP_InspecaoId = Guid.Empty;
        private Guid _sIVPP_IncluidoUsuarioId = Guid.Empty;
        private string _localizacaoCodigo = string.Empty;
        private string _imagemNome = string.Empty;
        private string _hash = string.Empty;
        private string _incluidoDataHoraDe = string.Empty;
        private string _incluidoDataHoraAte = string.Empty;
        private string _imagem = string.Empty;
        private string _corrigida = string.Empty;
        private string _enviada = string.Empty;
        private string _nomeArquivo = string.Empty;
        private string _numeroFoto = string.Empty;
        /// <summary>
        /// Free text that the OR group in GetFilter matches against several columns at once.
        /// </summary>
        private string _genericFilter = string.Empty;


        /// <summary>
        /// Marks Id as the key field for data-binding tools.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id
        {
            get { return _id; }
            set
            {
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        public System.Guid SIVPP_InspecaoId
        {
            get { return _sIVPP_InspecaoId; }
            set
            {
                if (!_sIVPP_InspecaoId.Equals(value))
                {
                    _sIVPP_InspecaoId = value;
                    PropertyHasChanged("SIVPP_InspecaoId");
                }
            }
        }

        public System.Guid SIVPP_IncluidoUsuarioId
        {
            get { return _sIVPP_IncluidoUsuarioId; }
            set
            {
                if (!_sIVPP_IncluidoUsuarioId.Equals(value))
                {
                    _sIVPP_IncluidoUsuarioId = value;
                    PropertyHasChanged("SIVPP_IncluidoUsuarioId");
                }
            }
        }

        public string LocalizacaoCodigo
        {
            get { return _localizacaoCodigo; }
            set
            {
                // Null is stored as an empty string, so the Equals call below always has a
                // non-null value and GetFilter can treat empty as meaning no condition.
                if (value == null) value = string.Empty;
                if (!_localizacaoCodigo.Equals(value))
                {
                    _localizacaoCodigo = value;
                    PropertyHasChanged("LocalizacaoCodigo");
                }
            }
        }

        public string ImagemNome
        {
            get { return _imagemNome; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_imagemNome.Equals(value))
                {
                    _imagemNome = value;
                    PropertyHasChanged("ImagemNome");
                }
            }
        }

        public string Hash
        {
            get { return _hash; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_hash.Equals(value))
                {
                    _hash = value;
                    PropertyHasChanged("Hash");
                }
            }
        }

        public string IncluidoDataHoraDe
        {
            get { return _incluidoDataHoraDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_incluidoDataHoraDe.Equals(value))
                {
                    _incluidoDataHoraDe = value;
                    PropertyHasChanged("IncluidoDataHoraDe");
                }
            }
        }

        public string IncluidoDataHoraAte
        {
            get { return _incluidoDataHoraAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_incluidoDataHoraAte.Equals(value))
                {
                    _incluidoDataHoraAte = value;
                    PropertyHasChanged("IncluidoDataHoraAte");
                }
            }
        }

        public string Imagem
        {
            get { return _imagem; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_imagem.Equals(value))
                {
                    _imagem = value;
                    PropertyHasChanged("Imagem");
                }
            }
        }

        public string Corrigida
        {
            get { return _corrigida; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_corrigida.Equals(value))
                {
                    _corrigida = value;
                    PropertyHasChanged("Corrigida");
                }
            }
        }

        public string Enviada
        {
            get { return _enviada; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_enviada.Equals(value))
                {
                    _enviada = value;
                    PropertyHasChanged("Enviada");
                }
            }
        }

        public string NomeArquivo
        {
            get { return _nomeArquivo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_nomeArquivo.Equals(value))
                {
                    _nomeArquivo = value;
                    PropertyHasChanged("NomeArquivo");
                }
            }
        }

        public string NumeroFoto
        {
            get { return _numeroFoto; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_numeroFoto.Equals(value))
                {
                    _numeroFoto = value;
                    PropertyHasChanged("NumeroFoto");
                }
            }
        }

        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Private, so New is the only way to create a search object from outside the class.
        /// </summary>
        private FotoPesquisa() { }

        public static FotoPesquisa New()
        {
            return new FotoPesquisa();
        }

        #endregion
        /// <summary>
        /// Appends "Column op 'value' AND " for each filled criterion. A Guid field counts as unset
        /// when it equals Guid.Empty, and a string field counts as unset when it is empty. Text
        /// values pass through FilterParser.Parse before they are placed inside the quotes.
        /// </summary>
        public string GetFilter()
        {
            CultureInfo culture = new CultureInfo("en-US");
            StringBuilder filter = new StringBuilder();

            if (_id != Guid.Empty)
            {
                filter.Append(string.Format("Id = '{0}' AND ", _id));
            }
            if (_sIVPP_InspecaoId != Guid.Empty)
            {
                filter.Append(string.Format("SIVPP_InspecaoId = '{0}' AND ", _sIVPP_InspecaoId));
            }
            if (_sIVPP_IncluidoUsuarioId != Guid.Empty)
            {
                filter.Append(string.Format("SIVPP_IncluidoUsuarioId = '{0}' AND ", _sIVPP_IncluidoUsuarioId));
            }
            if (!string.IsNullOrEmpty(_localizacaoCodigo))
            {
                filter.Append(string.Format("LocalizacaoCodigo = '{0}' AND ", OtimizaCsla.FilterParser.Parse(_localizacaoCodigo)));
            }
            if (!string.IsNullOrEmpty(_imagemNome))
            {
                // Partial-match fields wrap the value in % on both sides, so "12" matches any name
                // that contains 12.
                filter.Append(string.Format("ImagemNome LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_imagemNome)));
            }
            if (!string.IsNullOrEmpty(_hash))
            {
                filter.Append(string.Format("Hash LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_hash)));
            }
            // The TryParse result is not checked here: a failed parse leaves MinValue, and the
            // test below then adds no condition. The "s" format writes the sortable
            // yyyy-MM-ddTHH:mm:ss form.
            if (!string.IsNullOrEmpty(_incluidoDataHoraDe))
            {
                DateTime incluidoDataHora = DateTime.MinValue;
                DateTime.TryParse(_incluidoDataHoraDe, out incluidoDataHora);

                if (incluidoDataHora != DateTime.MinValue)
                {
                    filter.Append(string.Format("IncluidoDataHora >= '{0}' AND ", incluidoDataHora.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(_incluidoDataHoraAte))
            {
                DateTime incluidoDataHora = DateTime.MinValue;
                if (DateTime.TryParse(_incluidoDataHoraAte, out incluidoDataHora))
                {
                    // Makes the upper bound cover the whole day. A date-only value is parsed as
                    // midnight and becomes 23:59:59.999 of the same day, which the "s" format then
                    // writes as 23:59:59.
                    incluidoDataHora = incluidoDataHora.AddDays(1).AddMilliseconds(-1);
                }

                if (incluidoDataHora != DateTime.MinValue)
                {
                    filter.Append(string.Format("IncluidoDataHora <= '{0}' AND ", incluidoDataHora.ToString("s")));
                }
            }
            // These three fields use LIKE without added wildcards, so the value has to match the
            // whole column unless it carries LIKE wildcards itself.
            if (!string.IsNullOrEmpty(_imagem))
            {
                filter.Append(string.Format("Imagem LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_imagem)));
            }
            if (!string.IsNullOrEmpty(_corrigida))
            {
                filter.Append(string.Format("Corrigida LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_corrigida)));
            }
            if (!string.IsNullOrEmpty(_enviada))
            {
                filter.Append(string.Format("Enviada LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_enviada)));
            }
            if (!string.IsNullOrEmpty(_nomeArquivo))
            {
                filter.Append(string.Format("NomeArquivo LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_nomeArquivo)));
            }
            if (!string.IsNullOrEmpty(_numeroFoto))
            {
                filter.Append(string.Format("NumeroFoto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_numeroFoto)));
            }


            // The group is appended after any AND conditions, and the trailing AND stays to join
            // it, as in "Id = '…' AND (LocalizacaoCodigo LIKE '%x%' OR … OR )".
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);

                filter.Append("(");
                filter.Append(string.Format("LocalizacaoCodigo LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("ImagemNome LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Hash LIKE '%{0}%' OR ", genericFilter));
                // Imagem gets no wildcards here either, unlike the other three columns in the
                // group.
                filter.Append(string.Format("Imagem LIKE '{0}' OR ", genericFilter));
                filter.Append(")");
            }

            string q = filter.ToString();

            // A non-empty q always ends with " AND " or ")", and every clause is longer than five
            // characters, so Substring stays in range. For example, "A = '1' AND B = '2' AND "
            // loses its last five characters.
            if (q != string.Empty)
            {
                if (q.Substring(q.Length - 5, 5) == " AND ")
                {
                    q = q.Remove(q.Length - 5, 5);
                }
            }

            // The group always closes with " OR )". Removing four characters starting five from
            // the end deletes " OR " and keeps the parenthesis, which gives "(… OR Imagem LIKE
            // 'x')".
            if (q != string.Empty)
            {
                if (q.Substring(q.Length - 5, 5) == " OR )")
                {
                    q = q.Remove(q.Length - 5, 4);
                }
            }

            _filter = q;

            return _filter;
        }


    }
}
