/*
 * Holds the display fields of one contractor and raises change notifications for the bindable
 * ones. Reload copies matching properties from a Client into the existing instance using the
 * AutoMapper map created in the static constructor. Two instances are equal when their Id values
 * match, whatever their other fields hold.
 */
using System;
using AutoMapper;
using GalaSoft.MvvmLight;
using Skup.Models;

namespace Skup.ViewModels.Contractors
{
    public class ContractorPreviewViewModel : ObservableObject, IEquatable<ContractorPreviewViewModel>
    {
        private long id;
        private string name;
        private string vatId;
        private string regNumber;
        private string identityCardNo;
        private string address;
        private string accountNo;
        private bool isDeleted;

        /// <summary>
        /// Runs once, before the type is first used, so the Client map exists before any Reload
        /// call.
        /// </summary>
        static ContractorPreviewViewModel()
        {
            Mapper.CreateMap<Client, ContractorPreviewViewModel>();
        }

        /// <summary>
        /// Id is the only property whose setter raises no change notification, even though equality
        /// and hashing depend on it.
        /// </summary>
        public long Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { Set(() => Name, ref name, value); }
        }

        public string VatId
        {
            get { return vatId; }
            set { Set(() => VatId, ref vatId, value); }
        }

        public string RegNumber
        {
            get { return regNumber; }
            set { Set(() => RegNumber, ref regNumber, value); }
        }

        public string IdentityCardNo
        {
            get { return identityCardNo; }
            set { Set(() => IdentityCardNo, ref identityCardNo, value); }
        }

        public string Address
        {
            get { return address; }
            set { Set(() => Address, ref address, value); }
        }

        public string AccountNo
        {
            get { return accountNo; }
            set { Set(() => AccountNo, ref accountNo, value); }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { Set(() => IsDeleted, ref isDeleted, value); }
        }

        public void Reload(Client client)
        {
            // Writes into this same instance rather than building a new object. Because the mapper
            // goes through the property setters, each changed value raises its own notification.
            Mapper.Map(client, this);
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null for any other type, so the typed Equals returns false for
            // it.
            return Equals(obj as ContractorPreviewViewModel);
        }

        #region Implementation of IEquatable<ContractorPreviewViewModel>

        public bool Equals(ContractorPreviewViewModel other)
        {
            if (ReferenceEquals(other, null)) return false;
            return other.Id == Id;
        }

        /// <summary>
        /// The hash comes from id alone, matching Equals. For example, id 5 gives 17 * 23 + 5 =
        /// 396. Because Id has a public setter, changing it while the object is in a hash-based set
        /// moves it to a different bucket.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + id.GetHashCode();
                return hash;
            }
        }
        #endregion
    }
}
