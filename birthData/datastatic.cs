/*
 * Supplies a fixed set of seven sample birthdata records, each with a user id, name, photo path,
 * email, phone and a birth date and place. Nothing is read from storage or the network, and each
 * call to Get builds new objects.
 */
using birthData.Models;
using System.Collections.Generic;

namespace birthData
{
    class datastatic
    {

        /// <summary>
        /// Returns a new List on every call, so a caller that edits or removes records does not
        /// change what the next call returns; the declared type is IEnumerable, so a caller has to
        /// cast or copy the result to add items.
        /// </summary>
        public static IEnumerable<birthdata> Get()
        {
            // Birth dates are kept as three strings, with day and month zero-padded to two digits
            // and the year written with four, and the place and country are free text; the first
            // photo path carries a folder prefix while the others are bare file names shared
            // between records.
            return new List<birthdata>
            {
                new birthdata
                {
                    // Userid runs from "1" to "7" in list order and is unique within this set; the
                    // ids are strings, so any ordering applied to them compares text rather than
                    // numbers.
                    Userid = "1",
                    Name = "Ravi Mehta",
                    PhotoUrl = "Source/p1.jpg",
                    Email = "user1@mail.example",
                    Phone = "5550000001",
                   Country="India",
                   Date="29",
                   Month="02",
                   Year="1993",
                   Place="Delhi"
                },
                new birthdata
                {
                    Userid = "2",
                    Name = "Vikram Rao",
                    PhotoUrl = "p2.jpg",
                    Email = "user2@mail.example",
                    Phone = "5550000002",
                   Country="India",
                   Date="30",
                   Month="06",
                   Year="1995",
                   Place="Delhi"
                },
                new birthdata
                {
                    Userid = "3",
                    Name = "Neha Gupta",
                    PhotoUrl = "p3.jpg",
                    Email = "user3@mail.example",
                    Phone = "5550000003",
                   Country="India",
                   Date="12",
                   Month="05",
                   Year="1998",
                   Place="Delhi"
                },
                new birthdata
                {
                    Userid = "4",
                    Name = "Rohan Verma",
                    PhotoUrl = "p1.jpg",
                    Email = "user4@mail.example",
                    Phone = "5550000004",
                   Country="India",
                   Date="15",
                   Month="08",
                   Year="1995",
                   Place="Delhi"
                },
                new birthdata
                {
                    Userid = "5",
                    Name = "Amit Joshi",
                    PhotoUrl = "p2.jpg",
                    Email = "user5@mail.example",
                    Phone = "5550000005",
                   Country="India",
                   Date="03",
                   Month="10",
                   Year="1999",
                   Place="Delhi"
                },new birthdata { 
                    Userid = "6",
                    Name = "Karan Desai",
                    PhotoUrl = "p3.jpg",
                    Email = "user6@mail.example",
                    Phone = "5550000006",
                   Country="India",
                   Date="26",
                   Month="12",
                   Year="2001",
                   Place="Delhi"
                },
                 new birthdata {
                    Userid = "7",
                    Name = "Suresh Nair",
                    PhotoUrl = "p2.jpg",
                    Email = "user7@mail.example",
                    Phone = "5550000007" ,
                   Country="India",
                   Date="13",
                   Month="04",
                   Year="2003",
                   Place="Delhi"
                }
            };
        }
    }
}
