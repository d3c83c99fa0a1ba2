/*
 * Builds lists of named POST values for licence requests and sends them over HTTP, returning the
 * response body as text. Each request builder starts a fresh list from SingletonHolder082.bnh and
 * first adds a fixed name-value pair from the string table, then its arguments. It then hands the
 * list to SingletonHolder083.bnj with this instance. ExecuteRequest needs a non-null key and
 * appends it to the list. It flattens every pair into one body string, posts it, and wraps the
 * response stream for decompression when a header value matches.
 */
namespace RalnoVan.LicenseModule.Services {
    using RalnoVan.LicenseModule.Interfaces;
    using RalnoVan.LicenseModule.Models;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.IO.Compression;
    using System.Net;
    using System.Text;

    /// <summary>
    /// Base class to implement the other remote API services
    /// </summary>
    [Export]
    public class RemoteApiService {
        internal string ApiKey { get; set; }

        internal string SendRequestWithValue(string value) {
            var list = SingletonHolder082.bnh();
            list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(11464), StringTableLoader.GetString(11346)));

            list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(11914), value));

            var postValues = list;
            return SingletonHolder083.bnj(this, postValues);
        }

        internal string SendRequestWithTwoValues(string firstValue, string secondValue) {
            var list = SingletonHolder082.bnh();
            list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(11903), StringTableLoader.GetString(11830)));
            list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(10723), firstValue));
            list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(10728), secondValue));

            var postValues = list;
            return SingletonHolder083.bnj(this, postValues);
        }

        internal string SendRequestWithKey(string key) {
            var list = SingletonHolder082.bnh();
            list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(10707), StringTableLoader.GetString(10708)));
            list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(10701), key));

            var postValues = list;
            return SingletonHolder083.bnj(this, postValues);
        }

        /// <summary>
        /// Optional fields are left out rather than sent empty: a zero numActs, a null email or a
        /// null featureNames each omit their entries. For example, numActs 0 with email null sends
        /// only the fixed pair and pkeyId.
        /// </summary>
        public string SetDetails(string pkeyId, int numActs, string email, string[] featureNames, string[] featureValues) {
            var list = SingletonHolder082.bnh();
            list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(10678), StringTableLoader.GetString(10658)));
            list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(10651), pkeyId));

            if (numActs != 0) {
                // numActs goes through the same HolderJx.bgn conversion, with the HolderJw.bgl
                // argument, that GetRemoteLicenseDetails uses for the key identifier.
                list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(10540), HolderJx.bgn(ref numActs, HolderJw.bgl())));
            }

            if (email != null) {
                list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(10462), email));
            }

            // featureValues is added only under the featureNames check and is not tested itself,
            // so it enters the list even when null.
            if (featureNames != null) {
                list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(10394), featureNames));
                list.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(10373), featureValues));
            }

            var postValues = list;
            return SingletonHolder083.bnj(this, postValues);
        }

        /// <summary>
        /// The caller's collection is modified, because the key pair is appended to it. Passing the
        /// same list twice therefore adds the key twice. A null key throws before any body is built
        /// or any connection is made.
        /// </summary>
        internal string ExecuteRequest(ICollection<KeyValuePair<string, object>> postValues) {
            string responseText;
            Stream dataStream = null;
            string apiKey = SingletonHolder084.bnl(this);

            if (apiKey == null) {
                throw SingletonHolder085.bnn(StringTableLoader.GetString(10317));
            }
            postValues.Add(new KeyValuePair<string, object>(StringTableLoader.GetString(11248), SingletonHolder084.bnl(this)));

            String post = String.Empty;
            foreach (var entry in postValues) {
                var item = entry;
                // A value whose runtime type matches string[] is written as one entry per element
                // under the same name, so a two-element featureNames yields that name twice. Any
                // other value is cast to string, so a non-string, non-array value makes the cast
                // throw. Both forms end each entry with the same table string.
                if (SingletonHolder088.bnt(SingletonHolder087.bnr(SingletonHolder086.bnp(ref item)), HolderHj.bbr(typeof(string[]).TypeHandle))) {
                    foreach (string current in (string[])SingletonHolder086.bnp(ref item)) {
                        post = SingletonHolder091.bnz(new string[] {
                            post,
                            SingletonHolder089.bnv(ref item),
                            StringTableLoader.GetString(11256),
                            SingletonHolder090.bnx(current),
                            StringTableLoader.GetString(11230)
                        });
                    }
                } else {
                    post = SingletonHolder091.bnz(new string[] {
                        post,
                        SingletonHolder089.bnv(ref item),
                        StringTableLoader.GetString(11100),
                        SingletonHolder090.bnx((string)SingletonHolder086.bnp(ref item)),
                        StringTableLoader.GetString(11230)
                    });
                }
            }
            post = SingletonHolder094.bof(post, new char[] { (char)ResourceArrays.GetInt(28) });

            HttpWebRequest conn = (HttpWebRequest)SingletonHolder095.boh(StringTableLoader.GetString(11039));
            SingletonHolder099.bop(conn, StringTableLoader.GetString(11059));
            SingletonHolder096.boj(conn, StringTableLoader.GetString(11028));
            SingletonHolder098.bon(conn, SingletonHolder097.bol(post));
            SingletonHolder101.bot(SingletonHolder100.bor(conn), (HttpRequestHeader)ResourceArrays.GetInt(7), StringTableLoader.GetString(10990));

            // Failures while writing the body, sending, or wrapping the stream are not rethrown.
            // The exception text goes to SingletonHolder108.bph and a fixed table string is
            // returned, so callers always receive text and must compare it to tell failure from a
            // reply.
            try {
                StreamWriter streamWriter = SingletonHolder103.box(SingletonHolder102.bov(conn));
                SingletonHolder104.boz(streamWriter, post);
                SingletonHolder105.bpb(streamWriter);

                HttpWebResponse response = (HttpWebResponse)SingletonHolder106.bpd(conn);
                dataStream = SingletonHolder107.bpf(response);
                // A response with no stream also yields a fixed string instead of an exception.
                if (dataStream == null) {
                    SingletonHolder108.bph(StringTableLoader.GetString(10948));
                    return StringTableLoader.GetString(10871);
                }

                // With no matching header value, the raw stream is read as it is. The stream is
                // replaced inside the try, so an error while wrapping it is handled like a send
                // failure.
                if (SingletonHolder111.bpn(SingletonHolder110.bpl(SingletonHolder109.bpj(response)), StringTableLoader.GetString(10836))) {
                    dataStream = SingletonHolder112.bpp(dataStream, CompressionMode.Decompress);
                } else if (SingletonHolder111.bpn(SingletonHolder110.bpl(SingletonHolder109.bpj(response)), StringTableLoader.GetString(10847))) {
                    dataStream = SingletonHolder113.bpr(dataStream, CompressionMode.Decompress);
                }
            } catch (Exception ex) {
                SingletonHolder108.bph(HolderDv.aur(StringTableLoader.GetString(10823), SingletonHolder114.bpt(ex)));
                return StringTableLoader.GetString(10757);
            }

            // Reading sits outside the try, so unlike send failures, an exception while reading
            // the body reaches the caller. The using block disposes the reader once the text is
            // read.
            using (var reader = SingletonHolder115.bpv(dataStream)) {
                responseText = SingletonHolder116.bpx(reader);
            }
            return responseText;
        }
    }
}
