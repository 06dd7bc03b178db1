/*
 * Looks up an address by CEP through the CepConsultar stored procedure on the CEP connection.
 * Consultar runs a nested EnderecoCommand via DataPortal.Execute. The command opens the
 * connection, calls the procedure with the CEP as its only parameter and builds an Endereco from
 * the returned rows, which Consultar then returns.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;


namespace SIVPP.Library.Enderecos
{
    [Serializable()]
    public class Enderecos
    {

        public Enderecos()
        {
        
        }

        /// <summary>
        /// Returns null when the procedure yields no rows, because the command's Endereco is
        /// created only while reading a row.
        /// </summary>
        public static Endereco Consultar(string cep)
        {
            EnderecoCommand command = DataPortal.Execute<EnderecoCommand>(new EnderecoCommand(cep));
            
            return command.EnderecoNovo;
        }	

        /// <summary>
        /// Serializable command whose CEP goes in through the constructor and whose result comes
        /// back in EnderecoNovo after DataPortal runs DataPortal_Execute.
        /// </summary>
        [Serializable()]
        private class EnderecoCommand : CommandBase
        {
            private string _cep = "";
            public string Cep
            {
                get { return _cep; }
                set { _cep = value; }
            }

            private Endereco _enderecoNovo = null;
            public Endereco EnderecoNovo
            {
                get { return _enderecoNovo; }
            }

            public EnderecoCommand(string cep)
            {
                _cep = cep;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.CepConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception exc)
                    {
                        // Wraps the open failure, together with the connection, in a
                        // DatabaseConnectionException.
                        throw new DatabaseConnectionException(cn, exc);
                    }
                    
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandType = System.Data.CommandType.StoredProcedure;
                        cm.CommandText = "CepConsultar";
                        
                        cm.Parameters.AddWithValue("@cep", _cep);
                        
                        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                        {
                            while (dr.Read())
                            {
                                // Each row replaces the previous Endereco, so when several rows
                                // come back the last one is returned.
                                RetornarEndereco(dr);
                            } // while (dr.Read())
                        }
                    }
                }
            }

            public void RetornarEndereco(SafeDataReader dr)
            {
                // Builds a fresh Endereco from the current row using the column names the
                // procedure returns.
                _enderecoNovo = new Endereco();

                _enderecoNovo.Uf = dr.GetString("SIGLA");
                _enderecoNovo.Logradouro = dr.GetString("LOGRADOURO");
                _enderecoNovo.Localidade = dr.GetString("LOCALIDADE");
                _enderecoNovo.BairroInicial = dr.GetString("BAIRROINICIAL");
                _enderecoNovo.BairroFinal = dr.GetString("BAIRROFINAL");
                _enderecoNovo.Cep = dr.GetString("CEP");                
            }
        }
    }
}
