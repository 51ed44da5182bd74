/*
 * Converts vouchers between the server's get DTO, the local domain Voucher, the editable
 * VoucherDto, the authorization post DTO and the list row model, as extension methods. Server data
 * enters through MapToDomain. The domain object then feeds MapToDto for editing, MapToListItem for
 * lists and MapToPostDto to send the authorization decision back. The domain field Observations
 * carries the DTO field Details in both directions.
 */
using System;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Voucher;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class VoucherMapping
    {
        /// <summary>
        /// Null input yields null. Authorization, AuthorizeObservations and State are not set here,
        /// so they keep whatever values a new Voucher starts with.
        /// </summary>
        public static Voucher MapToDomain(this VoucherGetDto voucher)
        {
            if (voucher == null)
            {
                return null;
            }

            return new Voucher
            {
                Id = voucher.Id,
                CreatedDate = voucher.CreatedDate,
                Number = voucher.Number,
                Responsible = voucher.Responsible,
                VoucherType = voucher.VoucherType,
                VoucherTypeId = voucher.VoucherTypeId,
                AuthorizationType = voucher.AuthorizationType,
                TotalCost = voucher.TotalCost,
                CurrencySymbol = voucher.CurrencySymbol,
                Observations = voucher.Details
            };
        }

        public static VoucherDto MapToDto(this Voucher voucher)
        {
            if (voucher == null)
            {
                return null;
            }

            // The flat VoucherType text and VoucherTypeId are nested back into a ParameterDto
            // whose inner ParameterTypeDto holds only the id.
            return new VoucherDto
            {
                Id = voucher.Id,
                CreatedDate = voucher.CreatedDate,
                Number = voucher.Number,
                Responsible = voucher.Responsible,
                Type = new ParameterDto
                {
                    Description = voucher.VoucherType,
                    Type = new ParameterTypeDto
                    {
                        Id = voucher.VoucherTypeId
                    }
                },
                AuthorizationType = voucher.AuthorizationType,
                TotalCost = voucher.TotalCost,
                CurrencySymbol = voucher.CurrencySymbol,
                Authorization = voucher.Authorization,
                AuthorizeObservations = voucher.AuthorizeObservations,
                Details = voucher.Observations
            };
        }

        /// <summary>
        /// Sends only the id, the authorization decision and the AuthorizeObservations text, posted
        /// as Details. The voucher is not checked for null, and Authorization.Value requires
        /// Authorization to be set before calling.
        /// </summary>
        public static VoucherPostDto MapToPostDto(this Voucher voucher)
        {
            return new VoucherPostDto
            {
                Id = voucher.Id,
                Authorize = voucher.Authorization.Value,
                Details = voucher.AuthorizeObservations
            };
        }

        /// <summary>
        /// Null input yields null. The domain State becomes the row's SynchronizationState.
        /// </summary>
        public static VoucherListItem MapToListItem(this Voucher voucher)
        {
            if (voucher == null)
            {
                return null;
            }

            return new VoucherListItem
            {
                Id = voucher.Id,
                CreatedDate = voucher.CreatedDate,
                Number = voucher.Number,
                Responsible = voucher.Responsible,
                VoucherType = voucher.VoucherType,
                SynchronizationState = voucher.State,
                Details = voucher.Observations
            };
        }
    }
}
