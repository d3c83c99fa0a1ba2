using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using NewerSignature = RalnoVan.DeviceClassification.ClassifierSignature;
using NewerCategory = RalnoVan.DeviceClassification.ClassifierSignatureCategory;

namespace RalnoVan.Controller.DeviceClassification
{
    /// <summary>
    /// The older classifier database (declared nowhere; the older classifier controller reads the user's
    /// signatures out of it once, then deletes the file): one row a signature, its columns named as the newer
    /// signature's stored fields, its two lines as blobs of 4-byte floats (a guess: this code base has
    /// no file of this database).
    /// </summary>
    public sealed class ClassifierDatabaseHandler : IDisposable
    {
        private readonly SQLiteConnection connection;

        public ClassifierDatabaseHandler(string path)
        {
            connection = new SQLiteConnection("Data Source=" + path + ";Version=3;FailIfMissing=True;");
            connection.Open();
        }

        public List<ClassifierSignature> FetchClassifiers()
        {
            var signatures = new List<ClassifierSignature>();
            using (var command = new SQLiteCommand("SELECT * FROM Classifiers", connection))
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    signatures.Add(new ClassifierSignature(new NewerSignature(Convert.ToInt32(reader["id"]), reader["name"].ToString(),
                        (NewerCategory)Convert.ToInt32(reader["category"]), Convert.ToBoolean(reader["user_defined"]),
                        Convert.ToSingle(reader["freq_res"]), Convert.ToInt32(reader["width"]), Convert.ToInt32(reader["height"]),
                        Convert.ToInt32(reader["conf_thresh"]), Convert.ToInt32(reader["max_dis"]), Convert.ToSingle(reader["min_den"]),
                        Convert.ToInt32(reader["cen_loc"]), Floats((byte[])reader["cen_freq_arr"]).ToList(), Floats((byte[])reader["den_arr"]))));
                }
            }
            return signatures;
        }

        private static float[] Floats(byte[] blob)
        {
            var values = new float[blob.Length / sizeof(float)];
            Buffer.BlockCopy(blob, 0, values, 0, values.Length * sizeof(float));
            return values;
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }
}
