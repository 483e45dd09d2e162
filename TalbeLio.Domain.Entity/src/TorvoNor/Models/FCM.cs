/*
 * Shapes for a Firebase Cloud Messaging push payload, a token removal call and a solicitud request
 * with attached images.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System.Collections.Generic;
using System.Web;

namespace TorvoNor.Models
{
    public class FCM
    {
        /// <summary>
        /// to targets one recipient and registration_ids targets several; with default
        /// serialization, the lowercase property names become the JSON keys.
        /// </summary>
        public string to { get; set; }
        public string[] registration_ids { get; set; }
        public string priority { get; set; }                
        public Notification notification { get; set; }

        public Data data { get; set; }
        public Android android { get; set; }
    }
    public class Notification
    {
        public string body { get; set; }
        public string title { get; set; }
        public string sound { get; set; }
        public int badge { get; set; }
    }

    public class Data
    {
        public string notifyType { get; set; }
    }    

    public class Android
    {
        /// <summary>
        /// Both android_channel_id and channelId exist, so the channel can be sent under either
        /// key.
        /// </summary>
        public string android_channel_id { get; set; }
        public string channelId { get; set; }

    }

    public class Remove
    {
        public string to { get; set; }
        public string[] registration_tokens { get; set; }
    }
        

    public class SolicitudResquest
    {
        public int empleadoId { get; set; }
        public int tipoSolicitud { get; set; }
        public string comentario { get; set; }
        public int companyId { get; set; }
        /// <summary>
        /// SolicitudeImageAttached is named in full because this class sits in TorvoNor.Models.
        /// </summary>
        public List<TalbeLio.Domain.Entity.SolicitudeImageAttached> attachedImages { get; set; }
    }
}
