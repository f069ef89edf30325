// Cancel booking page: hides the site's header and footer around the cancellation form.
(function () {
    ["navbar", "footer", "dft-utility-bar"].forEach(function (name) {
        Array.prototype.forEach.call(document.getElementsByClassName(name), function (e) { e.style.display = "none"; });
    });
})();
