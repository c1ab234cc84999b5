/*
 * Models one management bill as a serializable, change-notifying repository item, plus a
 * repository collection of such bills. A bill is built either from explicit values or from a data
 * reader row in a fixed column order. Both paths chain to the private constructor and then assign
 * through the property setters, so each assignment can raise a change notification. Two bills
 * count as equal when both Id and Number match, and the hash code combines the same two values.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Text;
using QUAREFEN.Repository;

namespace QUAREFEN.Funkspiel.Common {
    [DebuggerDisplay("Bill {Number}")]
    [DataContract]
    public class ManagementBill : RepositoryItem {

        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// Takes the first four characters of the Guid's default hyphenated text, so an Id starting
        /// "1a2b3c4d-" gives "1a2b".
        /// </summary>
        public String CustomerId => Id.ToString().Substring(0, 4);

        [DataMember]
        public Int32 Number { get; private set; }

        [DataMember]
        public DateTime PayDate {
            get { return _NOTUSE_PayDate; }
            // Returns early on an unchanged value, so notifications fire only on real changes;
            // most setters below follow the same pattern.
            set {
                if (_NOTUSE_PayDate == value) { return; }
                _NOTUSE_PayDate = value;
                OnPropertyChanged(nameof(PayDate));
            }
        }
        private DateTime _NOTUSE_PayDate;

        [DataMember]
        public DateTime NewPayDate {
            get { return _NOTUSE_NewPayDate; }
            set {
                if (_NOTUSE_NewPayDate == value) { return; }
                _NOTUSE_NewPayDate = value;
                OnPropertyChanged(nameof(NewPayDate));
            }
        }
        private DateTime _NOTUSE_NewPayDate;

        [DataMember]
        public Double Price {
            get { return _NOTUSE_Price; }
            // Unlike the other setters there is no equality check, so assigning the current price
            // still raises a notification.
            set {
                _NOTUSE_Price = value;
                OnPropertyChanged(nameof(Price));
            }
        }
        private Double _NOTUSE_Price;


        [DataMember]
        public Int32 Months {
            get { return _NOTUSE_Months; }
            set {
                if (_NOTUSE_Months == value) { return; }
                _NOTUSE_Months = value;
                OnPropertyChanged(nameof(Months));
            }
        }
        private Int32 _NOTUSE_Months;


        [DataMember]
        public Boolean IsPayed {
            get { return _NOTUSE_IsPayed; }
            set {
                if (_NOTUSE_IsPayed == value) { return; }
                _NOTUSE_IsPayed = value;
                OnPropertyChanged(nameof(IsPayed));
            }
        }
        private Boolean _NOTUSE_IsPayed;


        [DataMember]
        public Boolean IsCanceled {
            get { return _NOTUSE_IsCanceled; }
            set {
                if (_NOTUSE_IsCanceled == value) { return; }
                _NOTUSE_IsCanceled = value;
                OnPropertyChanged(nameof(IsCanceled));
            }
        }
        private Boolean _NOTUSE_IsCanceled;

        [DataMember]
        public DateTime Notification {
            get { return _NOTUSE_Notification; }
            set {
                if (_NOTUSE_Notification == value) { return; }
                _NOTUSE_Notification = value;
                OnPropertyChanged(nameof(Notification));
            }
        }
        /// <summary>
        /// The number is zero-padded to at least four digits: 7 gives "Rechnung-0007.pdf", while
        /// 12345 keeps all five digits as "Rechnung-12345.pdf".
        /// </summary>
        public String FileName => $"Rechnung-{Number:0000}.pdf";
        private DateTime _NOTUSE_Notification;

        [DataMember]
        public PayType PayType {
            get { return _NOTUSE_PayType; }
            set {
                if (_NOTUSE_PayType == value) { return; }
                _NOTUSE_PayType = value;
                OnPropertyChanged(nameof(PayType));
            }
        }
        private PayType _NOTUSE_PayType;


        /// <summary>
        /// Sets Months to 1 first; both public constructors chain here and then overwrite it with
        /// their own value.
        /// </summary>
        private ManagementBill() {
            Months = 1;
        }

        /// <summary>
        /// NewPayDate and Notification are not parameters, so they stay at DateTime's default
        /// value.
        /// </summary>
        public ManagementBill(Guid id, Int32 number, DateTime payDate, Double price, Int32 months, Boolean isPayed, Boolean isCanceled = false, PayType payType = PayType.Transfer) : this() {
            Id = id;
            Number = number;
            PayDate = payDate;
            Price = price;
            Months = months;
            IsPayed = isPayed;
            IsCanceled = isCanceled;
            PayType = payType;
        }

        /// <summary>
        /// Reads columns by position, so the query's select list must return these ten columns in
        /// exactly this order.
        /// </summary>
        public ManagementBill(System.Data.IDataReader reader) : this() {
            Id = reader.GetGuid(0);
            Number = reader.GetInt32(1);
            PayDate = reader.GetDateTime(2);
            NewPayDate = reader.GetDateTime(3);
            Price = reader.GetDouble(4);
            Months = reader.GetInt32(5);
            IsPayed = reader.GetBoolean(6);
            IsCanceled = reader.GetBoolean(7);
            Notification = reader.GetDateTime(8);
            // The column holds the enum member's name as text; matching ignores case, and
            // Enum.Parse throws if the text names no member.
            PayType = (PayType)Enum.Parse(typeof(PayType), reader.GetString(9), true);
        }

        /// <summary>
        /// The as-cast yields null for null or any other type, so such arguments are never equal.
        /// </summary>
        public override Boolean Equals(Object obj) {
            var item = obj as ManagementBill;

            if (item == null) {
                return false;
            }
            if (Id.Equals(item.Id)) {
                return Number.Equals(item.Number);
            }
            return false;
        }

        /// <summary>
        /// XOR of the two hashes keeps equal bills, with the same Id and Number, hashing alike, as
        /// Equals requires.
        /// </summary>
        public override Int32 GetHashCode() {
            return Id.GetHashCode() ^ Number.GetHashCode();
        }

    }

    /// <summary>
    /// The collection contract name fixes the data contract name used when the repository is
    /// serialized.
    /// </summary>
    [CollectionDataContract(Name = "ManagementBillRepository")]
    public class ManagementBillRepository : Repository<ManagementBill> {
        public ManagementBillRepository() { }
    }


}
