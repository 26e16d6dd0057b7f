/*
 * Stand-in para Draberix.Framework.IO (assembly do fornecedor, ausente): grava e lê um valor num
 * arquivo XML com o XmlSerializer, sem levantar erros (null quando não há o que ler).
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Draberix.Framework.IO
{
    public static class XmlFileHelper
    {
        public static bool TrySerialize(string arquivo, Type tipo, object valor)
        {
            try
            {
                using (StreamWriter w = new StreamWriter(arquivo))
                    new XmlSerializer(tipo).Serialize(w, valor);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static object TryDeserialize(string arquivo, Type tipo)
        {
            try
            {
                if (!File.Exists(arquivo)) return null;
                using (StreamReader r = new StreamReader(arquivo))
                    return new XmlSerializer(tipo).Deserialize(r);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
